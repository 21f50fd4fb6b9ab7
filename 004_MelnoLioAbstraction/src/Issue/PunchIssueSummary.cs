/*
 * Compact row for a punch issue: employee ID and ADPFileNo, badge, name, age as an integer,
 * notification type name, creation date and resolved flag.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public class PunchIssueSummary : IPunchIssueSummary
    {
        public int PunchIssueId { get; set; }
        public int EmployeeID { get; set; }
        public int ADPFileNo { get; set; }
        public string BadgeId { get; set; }
        public string FullName { get; set; }
        public int EmployeeAge { get; set; }
        public string NotificationType { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsResolved { get; set; }
    }
}
