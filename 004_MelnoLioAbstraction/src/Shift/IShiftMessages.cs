/*
 * Shape of one message returned by EndShift and VerifyEmployeeEndShift. Dates, times and hour
 * totals are strings, so they must be parsed before any arithmetic.
 */
using System;

namespace MelnoLio.Abstraction.Shift
{
    public interface IShiftMessages
    {
        int Type { get; set; }
        string Message { get; set; }
        string EmployeeName { get; set; }
        string DepartmentWorked { get; set; }
        string DateWorked { get; set; }
        string FromTime { get; set; }
        string ToTime { get; set; }
        string HoursWorked { get; set; }
        string TotalHours { get; set; }
    }
}
