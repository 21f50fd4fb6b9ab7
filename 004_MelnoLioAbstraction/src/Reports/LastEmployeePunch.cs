/*
 * Last punch of one employee: the weekday as a DayOfWeek and nullable in and out times.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class LastEmployeePunch : ILastEmployeePunch
    {
        public string EmployeeName { get; set; }
        /// <summary>
        /// An unset value reads DayOfWeek.Sunday, the enum's zero value, not a missing day.
        /// </summary>
        public DayOfWeek LastPunchDay { get; set; }
        public DateTime? InPunch { get; set; }
        public DateTime? OutPunch { get; set; }
    }
}
