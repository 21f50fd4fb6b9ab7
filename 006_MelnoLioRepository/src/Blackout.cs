using System;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Each row marks a day of the week and a shift timing the employee cannot be scheduled for.
    /// </summary>
    public class Blackout
    {
        public int BlackoutID { get; set; }
        public int EmployeeID { get; set; }
        public string DayOfWeek { get; set; }
        public int ShiftTimingId { get; set; }
        /// <summary>
        /// A single calendar date the employee is unavailable; null on rows kept by day of week.
        /// </summary>
        public Nullable<System.DateTime> UnAvilableDate { get; set; }
   
        public virtual Employee Employee { get; set; }
        public virtual ShiftTiming ShiftTiming { get; set; }
    }
}
