/*
 * Records a punch issue for an employee, with a resolution flag, an optional resolver and
 * resolution date, optional reason and category ids, a required shift type, and links to those
 * lookups and to ScheduleDeviation rows.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;
    
    public class PunchIssue
    {
        public PunchIssue()
        {
            this.ScheduleDeviations = new HashSet<ScheduleDeviation>();
        }
    
        public int PunchIssueId { get; set; }
        public int EmployeeId { get; set; }
        public int NotificationTypeId { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public string IssuesNotes { get; set; }
        /// <summary>
        /// Nothing in the class ties IsResolved to ResolvedBy or ResolvedDate, so callers cannot
        /// assume that one implies the other.
        /// </summary>
        public bool IsResolved { get; set; }
        public Nullable<int> ResolvedBy { get; set; }
        public Nullable<System.DateTime> ResolvedDate { get; set; }
        public Nullable<int> IssueReasonId { get; set; }
        public Nullable<int> IssueCategoryId { get; set; }
        public string IssueCategoryDetail { get; set; }
        /// <summary>
        /// ShiftTypeId is a non-nullable int, so every issue carries a shift type, unlike the
        /// nullable reason and category ids.
        /// </summary>
        public int ShiftTypeId { get; set; }
    
        public virtual IssueCategory IssueCategory { get; set; }
        public virtual IssueReason IssueReason { get; set; }
        public virtual NotificationType NotificationType { get; set; }
        public virtual ShiftType ShiftType { get; set; }
        public virtual User User { get; set; }
        public virtual ICollection<ScheduleDeviation> ScheduleDeviations { get; set; }
    }
}
