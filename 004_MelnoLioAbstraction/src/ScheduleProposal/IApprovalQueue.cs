/*
 * A week submitted for approval, with template, department, creator and creation time. The week is
 * held both as a DateTime and as the ProposedWorkingWeek string.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public interface IApprovalQueue
    {
        int ID { get; set; }
        DateTime WeekStart { get; set; }
        int TemplateId { get; set; }
        int DepartmentId { get; set; }
        int CreatedBy { get; set; }
        DateTime CreatedDateTime { get; set; }
        string ProposedWorkingWeek { get; set; }
    }
}
