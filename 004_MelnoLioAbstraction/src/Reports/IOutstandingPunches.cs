/*
 * A punch left outstanding: employee name, direction as text, and its time.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IOutstandingPunches
    {
        string EmployeeName { get; set; }
        string PunchDirection { get; set; }
        DateTime PunchDateTime { get; set; }
    }
}
