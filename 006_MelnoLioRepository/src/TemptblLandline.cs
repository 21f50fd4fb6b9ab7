namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for a worker landline; a row belongs to one of the worker's two landline lists.
    /// </summary>
    public class TemptblLandline
    {
        public int ID { get; set; }
        public string itemID { get; set; }
        public string access { get; set; }
        public string areaDialing { get; set; }
        public string countryDialing { get; set; }
        public string dialNumber { get; set; }
        public string formattedNumber { get; set; }
        public string codeValue { get; set; }
        public string shortName { get; set; }
        public string TemptblWorker_ID { get; set; }
        public string TemptblWorker_ID1 { get; set; }

        public virtual TemptblWorker TemptblWorker { get; set; }
        public virtual TemptblWorker TemptblWorker1 { get; set; }
    }
}
