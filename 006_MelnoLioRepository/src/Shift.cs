/*
 * Links one schedule template to one shift timing, lists the days it runs, and carries display
 * order and audit fields. TemplateId and ShiftTimingId are non-nullable, so every shift names both
 * parents, which are reachable through ScheduleTemplate and ShiftTiming. Proposed entries, history
 * rows and log rows hang off it as child collections. DaysOfWeek is a free string with no format
 * enforced here.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A shift of a schedule template, at one shift timing on the listed days.
    /// </summary>
    public class Shift
    {
        /// <summary>
        /// Starts all three child collections empty, so a new shift can take children without a
        /// null check.
        /// </summary>
        public Shift()
        {
            this.ProposedScheduleEntries = new HashSet<ProposedScheduleEntry>();
            this.ScheduleHistories = new HashSet<ScheduleHistory>();
            this.ScheduleLogs = new HashSet<ScheduleLog>();
        }

        public int ShiftId { get; set; }
        public string ShiftName { get; set; }
        public int TemplateId { get; set; }
        public int ShiftTimingId { get; set; }
        public string DaysOfWeek { get; set; }
        public string Rating { get; set; }
        public Nullable<System.DateTime> DateSealed { get; set; }
        public int DisplayOrder { get; set; }
        public Nullable<int> ChildAssociationCount { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public Nullable<bool> IsActive { get; set; }

        public virtual ScheduleTemplate ScheduleTemplate { get; set; }
        public virtual ShiftTiming ShiftTiming { get; set; }
        public virtual ICollection<ProposedScheduleEntry> ProposedScheduleEntries { get; set; }
        public virtual ICollection<ScheduleHistory> ScheduleHistories { get; set; }
        public virtual ICollection<ScheduleLog> ScheduleLogs { get; set; }
    }
}
