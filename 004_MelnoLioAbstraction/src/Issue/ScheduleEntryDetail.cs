/*
 * Groups schedule entries for one department and one week, with WeekStart held as a DateTime.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Issue
{
    public class ScheduleEntryDetail : IScheduleEntryDetail
    {
        public List<ScheduleEntry> ScheduleEntries { get; set; }
        public DateTime WeekStart { get; set; }
        public int DepartmentId { get; set; }

    }
}
