/*
 * History row with a long id, which leaves room for ids past int.MaxValue (2,147,483,647). It also
 * holds a user, optional shift, employee and week start, a creation date, a description and a user
 * name.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public class ScheduleHistory : IScheduleHistory
    {
        public long ScheduleHistoryId { get; set; }
        public int? ShiftId { get; set; }
        public int UserId { get; set; }
        public int? EmployeeId { get; set; }
        public DateTime? WeekStart { get; set; }
        public DateTime CreateDate { get; set; }
        public string Description { get; set; }
        public string UserName { get; set; }
    }
}
