namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// A mail that has been processed, with when it went out and how.
    /// </summary>
    public class EmailQueueLog
    {
        public int EmailQueueLogId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string FromEmail { get; set; }
        public string Recipients { get; set; }
        public string BCC { get; set; }
        public Nullable<System.DateTime> SendOn { get; set; }
        public string Status { get; set; }
        public Nullable<int> ADPFileNo { get; set; }
    }
}
