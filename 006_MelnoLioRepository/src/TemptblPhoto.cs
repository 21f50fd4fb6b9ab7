namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for a link to a worker photo.
    /// </summary>
    public class TemptblPhoto
    {
        public int ID { get; set; }
        public string href { get; set; }
        public string mediaType { get; set; }
        public string method { get; set; }
        public string TemptblWorker_ID { get; set; }

        public virtual TemptblWorker TemptblWorker { get; set; }
    }
}
