/*
 * Keys a proposed week by its start date plus optional template and department ids. The approver,
 * approval date and comments are all nullable, so a row can lack any of them, and User is its
 * navigation to a user row.
 */
namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// The approver's decision and comments on a proposed week.
    /// </summary>
    public class ApprovalScheduleEntry
    {
        public int ApprovalHistoryID { get; set; }
        public Nullable<int> ApproverUserID { get; set; }
        public Nullable<System.DateTime> ApprovalDate { get; set; }
        public string Comments { get; set; }
        public System.DateTime ProposedWeekStart { get; set; }
        public Nullable<int> TemplateID { get; set; }
        public Nullable<int> DepartmentId { get; set; }

        public virtual User User { get; set; }
    }
}
