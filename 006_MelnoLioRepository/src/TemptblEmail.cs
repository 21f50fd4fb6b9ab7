namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for a worker e-mail address; a row belongs to one of the worker's two e-mail
    /// lists.
    /// </summary>
    public class TemptblEmail
    {
        public int ID { get; set; }
        public string emailUri { get; set; }
        public string nameCodeValue { get; set; }
        public string nameCodeShortName { get; set; }
        public string TemptblWorker_ID { get; set; }
        public string TemptblWorker_ID1 { get; set; }

        public virtual TemptblWorker TemptblWorker { get; set; }
        public virtual TemptblWorker TemptblWorker1 { get; set; }
    }
}
