/*
 * Contract for a list row that summarises a punch issue: ids, badge, full name, age, notification
 * type name, creation date and a resolved flag.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public interface IPunchIssueSummary
    {
        int PunchIssueId { get; set; }
        int EmployeeID { get; set; }
        int ADPFileNo { get; set; }
        string BadgeId { get; set; }
        string FullName { get; set; }
        int EmployeeAge { get; set; }
        string NotificationType { get; set; }
        DateTime CreateDate { get; set; }
       Boolean IsResolved { get; set; }
    }
}
