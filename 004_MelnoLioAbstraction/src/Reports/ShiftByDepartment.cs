/*
 * One shift under a template, with a nullable ID, nullable TimeSpan start and end, a DaysOfWeek
 * string and a list of per-day IDaysOfWeekValues.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public class ShiftByDepartment : IShiftByDepartment
    {
        public string TemplateName { get; set; }
        public int? ID { get; set; }
        public string ShiftName { get; set; }
        /// <summary>
        /// A TimeSpan holds only a time of day, for example 07:30, with no date part.
        /// </summary>
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public string ShiftSpecificationName { get; set; }
        public string DaysOfWeek { get; set; }
        public List<IDaysOfWeekValues> DaysOfWeekEmployees { get; set; }

    }
}
