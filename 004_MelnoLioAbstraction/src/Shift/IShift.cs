/*
 * Shape of a shift that ties a template (TemplateId) to a shift timing (ShiftTimingId) and a shift
 * specification. StartTime and EndTime are nullable here, unlike in IShiftTiming, so consumers
 * must handle missing times.
 */
using System;

namespace MelnoLio.Abstraction.Shift
{
    public interface IShift
    {
        int ShiftId { get; set; }
        string ShiftName { get; set; }
        int TemplateId { get; set; }
        int ShiftTimingId { get; set; }
        string DaysOfWeek { get; set; }
        string Rating { get; set; }
        DateTime? DateSealed { get; set; }
        int DisplayOrder { get; set; }
        int? ChildAssociationCount { get; set; }
        DateTime? CreatedOn { get; set; }
        DateTime? UpdatedOn { get; set; }
        bool? IsActive { get; set; }
        TimeSpan? StartTime { get; set; }
        TimeSpan? EndTime { get; set; }
        int ShiftSpecificationId { get; set; }
        int? CreatedBy { get; set; }
    }
}
