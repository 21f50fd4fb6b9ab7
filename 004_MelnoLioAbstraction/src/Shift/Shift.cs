/*
 * Shift definition within a template. It holds a name, a days-of-week string, timing and
 * specification ids, a rating, a display order, an optional seal date, audit and active fields,
 * and nullable TimeSpan start and end times.
 */
using System;

namespace MelnoLio.Abstraction.Shift
{
    public class Shift: IShift
    {
        public int ShiftId { get; set; }
        public string ShiftName { get; set; }
        public int TemplateId { get; set; }
        public string DaysOfWeek { get; set; }
        public int ShiftTimingId { get; set; }
        public string Rating { get; set; }
        public DateTime? DateSealed { get; set; }
        public int DisplayOrder { get; set; }
        public int? ChildAssociationCount { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public bool? IsActive { get; set; }
        /// <summary>
        /// These times live beside ShiftTimingId, and nothing in this class keeps the two
        /// consistent.
        /// </summary>
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public int ShiftSpecificationId { get; set; }
        public int? CreatedBy { get; set; }
    }
}
