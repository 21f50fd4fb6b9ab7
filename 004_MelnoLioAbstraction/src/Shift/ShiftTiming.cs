/*
 * Start and end time of day for a shift specification, with audit fields, a nullable active flag
 * and a ChildAssociationCount.
 */
using System;

namespace MelnoLio.Abstraction.Shift
{
    public class ShiftTiming: IShiftTiming
    {
        public int ShiftTimingId { get; set; }
        public int ShiftSpecificationId { get; set; }
        /// <summary>
        /// Non-nullable TimeSpan, so an unset time reads 00:00, and an end earlier than its start,
        /// such as 22:00 to 06:00, is not rejected here.
        /// </summary>
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public bool? IsActive { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedOn { get; set; }
        public int? UpdatedBy { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public int? ChildAssociationCount { get; set; }

    }
}
