/*
 * A described schedule event with a 64-bit ID. Shift, employee and week are nullable, while UserId
 * and the creation date always hold values.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public interface IScheduleHistory
    {
        System.Int64 ScheduleHistoryId { get; set; }
        int? ShiftId { get; set; }

        int UserId { get; set; }
        int? EmployeeId { get; set; }
        DateTime? WeekStart { get; set; }
        DateTime CreateDate { get; set; }
        string Description { get; set; }
        string UserName { get; set; }

    }
}
