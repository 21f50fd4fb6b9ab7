/*
 * An employee's most recent punch: its weekday plus in and out times, either of which may be null.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface ILastEmployeePunch
    {
        string EmployeeName { get; set; }
        DayOfWeek LastPunchDay { get; set; }
        DateTime? InPunch { get; set; }
        DateTime? OutPunch { get; set; }
    }
}
