/*
 * An approval record for a proposed week. ProposedWeekStart is a required DateTime, while
 * approver, date, template and department are nullable, with free-text comments.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public interface IApprovalScheduleEntry
    {
        int ApprovalHistoryID { get; set; }
        int? ApproverUserID { get; set; }
        DateTime? ApprovalDate { get; set; }
        string Comments { get; set; }
        DateTime ProposedWeekStart { get; set; }
        int? TemplateID { get; set; }
        int? DepartmentId { get;set; }

    }
}
