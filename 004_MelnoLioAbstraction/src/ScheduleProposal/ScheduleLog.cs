/*
 * Log row that ties a user and an optional proposed entry or shift to a description, creation date
 * and user name.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public class ScheduleLog : IScheduleLog
    {
        /// <summary>
        /// An int, unlike the long ScheduleHistoryId.
        /// </summary>
        public int ScheduleLogId { get; set; }
        public int UserId { get; set; }
        public int? ProposedScheduleEntryID { get; set; }
        public int? ShiftId { get; set; }
        public DateTime CreateDate { get; set; }
        public string Description { get; set; }

        public string UserName { get; set; }
    }
}
