/*
 * One dated shift for the reports; its start and end times are kept as strings, not DateTimes.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class Shifts : IShifts
    {
        public DateTime Date { get; set; }
        public string ShiftName { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string DepartmentName { get; set; }
    }
}
