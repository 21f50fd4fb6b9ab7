/*
 * Entity for a queued mail; Recipients and BCC are each a single string, and the optional
 * ADPFileNo links the mail to an employee's payroll number.
 */
namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// A mail waiting to be sent.
    /// </summary>
    public class EmailQueue
    {
        public int EmailQueueId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string FromEmail { get; set; }
        public string Recipients { get; set; }
        public string BCC { get; set; }
        public string Status { get; set; }
        public Nullable<int> ADPFileNo { get; set; }
    }
}
