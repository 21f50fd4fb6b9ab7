/*
 * One dated shift with its name, start and end kept as strings, and its department name.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IShifts
    {
        DateTime Date { get; set; }
        string ShiftName { get; set; }
        string StartTime { get; set; }
        string EndTime { get; set; }
        string DepartmentName { get; set; }
    }
}
