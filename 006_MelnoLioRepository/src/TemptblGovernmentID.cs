namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for a government id of a worker, such as the SSN.
    /// </summary>
    public class TemptblGovernmentID
    {
        public int ID { get; set; }
        public string itemID { get; set; }
        public string idValue { get; set; }
        public string countryCode { get; set; }
        public string codeValue { get; set; }
        public string longName { get; set; }
        public string TemptblWorker_ID { get; set; }

        public virtual TemptblWorker TemptblWorker { get; set; }
    }
}
