/*
 * Bundles one punch issue with its schedule entries, a week start kept as a string, and a user ID.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Issue
{
   public class AllIssueDetail : IAllIssueDetail
    {
        public PunchIssue punchIssue { get; set; }
        public List<ScheduleEntry> scheduleEntries { get; set; }
        public string weekStart { get; set; }
        public Int32 userId { get; set; }
    }
}
