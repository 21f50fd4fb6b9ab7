/*
 * One start and end time pair under a shift specification, with audit fields. Unlike IShift,
 * StartTime and EndTime are non-nullable here, so every timing has both.
 */
using System;

namespace MelnoLio.Abstraction.Shift
{
    public interface IShiftTiming
    {
        int ShiftTimingId { get; set; }
        int ShiftSpecificationId { get; set; }
        TimeSpan StartTime { get; set; }
        TimeSpan EndTime { get; set; }
        bool? IsActive { get; set; }
        int? CreatedBy { get; set; }
        DateTime? CreatedOn { get; set; }
        int? UpdatedBy { get; set; }
        DateTime? UpdatedOn { get; set; }
        int? ChildAssociationCount { get; set; }
    }
}
