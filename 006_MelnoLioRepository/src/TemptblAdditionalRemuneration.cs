namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for an extra pay item of a work assignment.
    /// </summary>
    public class TemptblAdditionalRemuneration
    {
        public int ID { get; set; }
        public string effectiveDate { get; set; }
        public double amountValue { get; set; }
        public string currencyCode { get; set; }
        public string nameCodeValue { get; set; }
        public string nameCodeShortName { get; set; }
        public Nullable<int> TemptblWorkAssignment_ID { get; set; }

        public virtual TemptblWorkAssignment TemptblWorkAssignment { get; set; }
    }
}
