/*
 * Bundles schedule entries with a DateTime week start and a department id.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Issue
{
    public interface IScheduleEntryDetail
    {
        List<ScheduleEntry> ScheduleEntries { get; set; }
        DateTime WeekStart { get; set; }
        int DepartmentId { get; set; }
    }
}
