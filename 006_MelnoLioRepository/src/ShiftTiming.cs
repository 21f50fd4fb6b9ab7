/*
 * Holds a start and end time of day under a shift specification, with audit fields, and is shared
 * by the shifts and blackouts that refer to it. StartTime and EndTime are non-nullable TimeSpans,
 * and nothing here requires EndTime to come after StartTime.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    public class ShiftTiming
    {
        /// <summary>
        /// Starts both collections empty, so a new timing needs no null check before adding to
        /// them.
        /// </summary>
        public ShiftTiming()
        {
            this.Blackouts = new HashSet<Blackout>();
            this.Shifts = new HashSet<Shift>();
        }

        public int ShiftTimingId { get; set; }
        public int ShiftSpecificationId { get; set; }
        public System.TimeSpan StartTime { get; set; }
        public System.TimeSpan EndTime { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }

        public virtual ShiftSpecification ShiftSpecification { get; set; }
        public virtual ICollection<Blackout> Blackouts { get; set; }
        public virtual ICollection<Shift> Shifts { get; set; }
    }
}
