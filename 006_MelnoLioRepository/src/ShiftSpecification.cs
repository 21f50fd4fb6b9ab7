namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A kind of shift (such as AM or PM) that shift timings belong to.
    /// </summary>
    public class ShiftSpecification
    {
        public ShiftSpecification()
        {
            this.ShiftTimings = new HashSet<ShiftTiming>();
            this.tmptbl_ShiftTimings = new HashSet<tmptbl_ShiftTimings>();
        }

        public int ShiftSpecificationId { get; set; }
        public string ShiftSpecificationName { get; set; }

        public virtual ICollection<ShiftTiming> ShiftTimings { get; set; }
        public virtual ICollection<tmptbl_ShiftTimings> tmptbl_ShiftTimings { get; set; }
    }
}
