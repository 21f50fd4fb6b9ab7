/*
 * Flat history row for one issue: names and reason as text, created and resolved dates, notes, and
 * an IssueCount total.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public class IssueHistoryItem : IIssueHistoryItem
    {
        public string EmployeeName { get; set; }
        public string IssueType { get; set; }
        public DateTime CreatedOn { get; set; }
        public string IssueReason { get; set; }
        public DateTime? ResolvedDate { get; set; }
        public string ResolvedBy { get; set; }
        public string IssueNotes { get; set; }
        public int IssueCount { get; set; }
        public string EmployeeLastName { get; set; }
    }
}
