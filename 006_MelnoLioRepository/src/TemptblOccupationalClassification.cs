namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for an occupational classification of a work assignment.
    /// </summary>
    public class TemptblOccupationalClassification
    {
        public int ID { get; set; }
        public string nameCodeValue { get; set; }
        public string nameCodeShortName { get; set; }
        public string classificationCodeValue { get; set; }
        public string classificationCodeShortName { get; set; }
        public Nullable<int> TemptblWorkAssignment_ID { get; set; }

        public virtual TemptblWorkAssignment TemptblWorkAssignment { get; set; }
    }
}
