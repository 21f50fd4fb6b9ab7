/*
 * Message row with an int Type and text fields. Dates, times and hours are all strings, so no date
 * or number arithmetic can be done on them here.
 */
using System;

namespace MelnoLio.Abstraction.Shift
{
    public class ShiftMessages: IShiftMessages
    {
        public int Type { get; set; }
        public string Message { get; set; }
        public string EmployeeName { get; set; }
        public string DepartmentWorked { get; set; }
        public string DateWorked { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        public string HoursWorked { get; set; }
        public string TotalHours { get; set; }
        

    }
}
