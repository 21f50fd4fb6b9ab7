/*
 * Contract for one punch issue of an employee: notification type, notes, category and reason,
 * resolution state, and the shift type it falls under.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public interface IPunchIssue
    {
        int PunchIssueId { get; set; }

        int EmployeeId { get; set; }

        int ADPFileNo { get; set; }
        string EmployeeFullName { get; set; }

        int NotificationTypeId { get; set; }

        DateTime CreatedOn { get; set; }

        string IssuesNotes { get; set; }

        bool IsResolved { get; set; }

        int? ResolvedBy { get; set; }
        string ResolvedByName { get; set; }

        /// <summary>
        /// Two resolution dates exist here, ResolvedDate and ResolvedDateDt, and both are nullable
        /// DateTime.
        /// </summary>
        DateTime? ResolvedDate { get; set; }

        int? IssueReasonId { get; set; }

        int? IssueCategoryId { get; set; }

        string IssueCategoryDetail { get; set; }

        int ShiftTypeId { get; set; }
        string EmployeeHomeDepartment { get; set; }
        DateTime? ResolvedDateDt { get; set; }
    }
}
