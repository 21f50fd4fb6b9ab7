/*
 * Describes one shift by its name, template, days, rating and display order. It is tied to a
 * tmptbl_ShiftTimings row through ShiftTimingId and the matching reference property.
 */
namespace MelnoLio.Repository
{
    using System;

    public class tmptbl_Shift
    {
        public int ShiftId { get; set; }
        public string ShiftName { get; set; }
        public int TemplateId { get; set; }
        public int ShiftTimingId { get; set; }
        /// <summary>
        /// DaysOfWeek and Rating are free strings, and no format is imposed on them here.
        /// </summary>
        public string DaysOfWeek { get; set; }
        public string Rating { get; set; }
        public Nullable<System.DateTime> DateSealed { get; set; }
        public int DisplayOrder { get; set; }
        public Nullable<int> ChildAssociationCount { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public Nullable<bool> IsActive { get; set; }

        public virtual tmptbl_ShiftTimings tmptbl_ShiftTimings { get; set; }
    }
}
