/*
 * Marks an employee as unavailable for one shift timing on a day of the week, with the day held as
 * a string.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public interface IBlackout
    {
        int BlackoutID { get; set; }
        int EmployeeID { get; set; }
        string DayOfWeek { get; set; }
        int ShiftTimingId { get; set; }
    }
}
