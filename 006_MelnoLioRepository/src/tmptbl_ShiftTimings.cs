/*
 * Holds one start and end time of day for a shift specification, and collects the tmptbl_Shift
 * rows that use it. The constructor starts that collection empty.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    public class tmptbl_ShiftTimings
    {
        public tmptbl_ShiftTimings()
        {
            this.tmptbl_Shift = new HashSet<tmptbl_Shift>();
        }

        public int ShiftTimingId { get; set; }
        public int ShiftSpecificationId { get; set; }
        /// <summary>
        /// No order between StartTime and EndTime is enforced here, so EndTime may be earlier than
        /// StartTime.
        /// </summary>
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }

        public virtual ShiftSpecification ShiftSpecification { get; set; }
        public virtual ICollection<tmptbl_Shift> tmptbl_Shift { get; set; }
    }
}
