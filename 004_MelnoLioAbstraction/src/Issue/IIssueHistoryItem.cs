/*
 * Contract for one row of issue history: employee, issue type and reason, notes, creation date,
 * nullable resolution date, resolver and an issue count.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public interface IIssueHistoryItem
    {
        string EmployeeName { get; set; }

        string IssueType { get; set; }

        DateTime CreatedOn { get; set; }

        string IssueReason { get; set; }

        DateTime? ResolvedDate { get; set; }

        string ResolvedBy { get; set; }

        string IssueNotes { get; set; }

        int IssueCount { get; set; }

        string EmployeeLastName { get; set; }
    }
}
