/*
 * A described log entry optionally tied to a proposed entry and a shift, with UserId and creation
 * date always holding values.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public interface IScheduleLog
    {
        int ScheduleLogId { get; set; }
        int? ProposedScheduleEntryID { get; set; }
        int UserId { get; set; }
        int? ShiftId { get; set; }
        DateTime CreateDate { get; set; }
        string Description { get; set; }
        string UserName { get; set; }

    }
}
