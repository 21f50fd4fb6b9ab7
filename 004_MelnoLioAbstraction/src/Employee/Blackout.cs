/*
 * Ties an employee to a weekday, stored as a string, and to a ShiftTimingId.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public class Blackout : IBlackout
    {
        public int BlackoutID { get; set; }
        public int EmployeeID { get; set; }
        public string DayOfWeek { get; set; }
        public int ShiftTimingId { get; set; }
    }
}
