/*
 * Approval history row for a proposed week. Approver, approval date, template and department are
 * nullable, so null there means no value was set.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public class ApprovalScheduleEntry : IApprovalScheduleEntry
    {
        public int ApprovalHistoryID { get; set; }
        public int? ApproverUserID { get; set; }
        public DateTime? ApprovalDate { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// ProposedWeekStart is the only date that cannot be null.
        /// </summary>
        public DateTime ProposedWeekStart { get; set; }
        public int? TemplateID { get; set; }
        public int? DepartmentId { get; set; }

    }
}
