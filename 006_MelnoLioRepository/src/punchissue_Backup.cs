/*
 * Carries the same twelve scalar properties as PunchIssue, with matching types, but no navigation
 * properties or collections, so an instance holds only ids and values.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class punchissue_Backup
    {
        public int PunchIssueId { get; set; }
        public int EmployeeId { get; set; }
        public int NotificationTypeId { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public string IssuesNotes { get; set; }
        /// <summary>
        /// Because every property type matches PunchIssue, copying a PunchIssue into this type
        /// field by field loses no value.
        /// </summary>
        public bool IsResolved { get; set; }
        public Nullable<int> ResolvedBy { get; set; }
        public Nullable<System.DateTime> ResolvedDate { get; set; }
        public Nullable<int> IssueReasonId { get; set; }
        public Nullable<int> IssueCategoryId { get; set; }
        public string IssueCategoryDetail { get; set; }
        public int ShiftTypeId { get; set; }
    }
}
