/*
 * Stages one base pay record: the amount as a double, the currency, the pay period code and name,
 * and an effective date kept as a string. Several work assignments may point to the same row
 * through baseRemuneration_ID.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Staging row for the base pay of a work assignment.
    /// </summary>
    public class TemptblBaseRemuneration
    {
        public TemptblBaseRemuneration()
        {
            this.TemptblWorkAssignments = new HashSet<TemptblWorkAssignment>();
        }

        public int ID { get; set; }
        public string effectiveDate { get; set; }
        public double amountValue { get; set; }
        public string currencyCode { get; set; }
        public string payPeriodCodeValue { get; set; }
        public string payPeriodLongName { get; set; }

        public virtual ICollection<TemptblWorkAssignment> TemptblWorkAssignments { get; set; }
    }
}
