/*
 * Punch issue for one employee: notification type, notes, resolution fields, optional reason and
 * category links, shift type and home department.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public class PunchIssue : IPunchIssue
    {
        public int PunchIssueId { get; set; }
        public int EmployeeId { get; set; }
        public int ADPFileNo { get; set; }
        public string EmployeeFullName { get; set; }
        public int NotificationTypeId { get; set; }
        public DateTime CreatedOn { get; set; }
        public string IssuesNotes { get; set; }
        /// <summary>
        /// Resolution is held both as IsResolved and as the nullable ResolvedBy, ResolvedByName and
        /// ResolvedDate fields, and nothing in this type keeps them in step.
        /// </summary>
        public bool IsResolved { get; set; }
        public int? ResolvedBy { get; set; }
        public string ResolvedByName { get; set; }
        public DateTime? ResolvedDate { get; set; }
        public int? IssueReasonId { get; set; }
        public int? IssueCategoryId { get; set; }
        public string IssueCategoryDetail { get; set; }
        public int ShiftTypeId { get; set; }
        public string EmployeeHomeDepartment { get; set; }
        public DateTime? ResolvedDateDt { get; set; }
    }
}
