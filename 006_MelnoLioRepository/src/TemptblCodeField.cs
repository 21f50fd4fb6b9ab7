namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for a custom code field of a worker.
    /// </summary>
    public class TemptblCodeField
    {
        public int ID { get; set; }
        public string itemID { get; set; }
        public string codeValue { get; set; }
        public string shortName { get; set; }
        public string longName { get; set; }
        public string nameCodeValue { get; set; }
        public string nameCodeLongName { get; set; }
        public string TemptblWorker_ID { get; set; }

        public virtual TemptblWorker TemptblWorker { get; set; }
    }
}
