/*
 * Bundles a punch issue, its schedule entries, a week start held as a string and a user id.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Issue
{
    public interface IAllIssueDetail
    {
        PunchIssue punchIssue { get; set; }
        List<ScheduleEntry> scheduleEntries { get; set; }
        string weekStart { get; set; }
        int userId { get; set; }
    }
}
