namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for a social insurance program a worker is or is not covered by.
    /// </summary>
    public class TemptblSocialInsuranceProgram
    {
        public int ID { get; set; }
        public string codeValue { get; set; }
        public string shortName { get; set; }
        public bool coveredIndicator { get; set; }
        public string TemptblWorker_ID { get; set; }

        public virtual TemptblWorker TemptblWorker { get; set; }
    }
}
