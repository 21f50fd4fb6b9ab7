/*
 * One queued e-mail row: subject, body, sender, the recipients and BCC as strings, and a status;
 * ADPFileNo is optional.
 */
using System;

namespace MelnoLio.Abstraction.EmailService
{
    /// <summary>
    /// Mail waiting to be sent.
    /// </summary>
    public class EmailQueue : IEmailQueue
    {
        public int EmailQueueId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string FromEmail { get; set; }
        /// <summary>
        /// All recipients are held in one string.
        /// </summary>
        public string Recipients { get; set; }
        public string BCC { get; set; }
        public string Status { get; set; }
        public Nullable<int> ADPFileNo { get; set; }
    }
}
