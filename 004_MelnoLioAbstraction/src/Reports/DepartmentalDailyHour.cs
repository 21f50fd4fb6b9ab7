/*
 * Holds a department with a list of per-day hour rows plus decimal totals, and also the per-day
 * row type with matching REG, OT, APPRVD and DIFF buckets.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public class DepartmentalDailyHour : IDepartmentalDailyHour
    {
        public string DepartmentName { get; set; }

        /// <summary>
        /// Typed as IDailyHours, so the DailyHours class below fits here; the list is null until
        /// assigned.
        /// </summary>
        public List<IDailyHours> DailyHours { get; set; }

        /// <summary>
        /// The totals are stored fields, and nothing in this class sums DailyHours into them.
        /// </summary>
        public decimal REGTotal { get; set; }
        public decimal OTTotal { get; set; }
        public decimal APPRVDTotal { get; set; }
        public decimal DIFFTotal { get; set; }
    }

    public class DailyHours : IDailyHours
    {
        public string Day { get; set; }
        public decimal REGHours { get; set; }
        public decimal OTHours { get; set; }
        public decimal APPRVDHours { get; set; }
        public decimal DIFFHours { get; set; }
    }
}
