/*
 * A shift tied to a template, with nullable ID and TimeSpan start and end. It also carries a
 * specification name, a DaysOfWeek string and a DaysOfWeekEmployees list of IDaysOfWeekValues.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public interface IShiftByDepartment
    {
        string TemplateName { get; set; }
        int? ID { get; set; }
        string ShiftName { get; set; }
        System.TimeSpan? StartTime { get; set; }
        System.TimeSpan? EndTime { get; set; }
        string ShiftSpecificationName { get; set; }
        string DaysOfWeek { get; set; }
        List<IDaysOfWeekValues> DaysOfWeekEmployees { get; set; }
    }
}
