namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for a custom date field of a worker; the date stays text.
    /// </summary>
    public class TemptblDateField
    {
        public int ID { get; set; }
        public string itemID { get; set; }
        public string dateValue { get; set; }
        public string nameCodeValue { get; set; }
        public string nameCodeLongName { get; set; }
        public string TemptblWorker_ID { get; set; }

        public virtual TemptblWorker TemptblWorker { get; set; }
    }
}
