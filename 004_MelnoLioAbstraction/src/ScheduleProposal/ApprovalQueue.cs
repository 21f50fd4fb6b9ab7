/*
 * Queued schedule proposal with week start, template, department, creator id and time, and the
 * proposed week carried as one string.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public class ApprovalQueue :IApprovalQueue
    {
        public int ID { get; set; }
        public DateTime WeekStart { get; set; }
        public int TemplateId { get; set; }
        public int DepartmentId { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDateTime { get; set; }
        /// <summary>
        /// A single string whose format this class does not define.
        /// </summary>
        public string ProposedWorkingWeek { get; set; }

    }
}
