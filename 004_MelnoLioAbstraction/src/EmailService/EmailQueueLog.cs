/*
 * Record of a queued email: subject, body, sender, recipients and BCC as plain strings, plus
 * status text, an optional send time and an optional ADPFileNo.
 */
using System;

namespace MelnoLio.Abstraction.EmailService
{
    public class EmailQueueLog : IEmailQueueLog
    {
        public int EmailQueueLogId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string FromEmail { get; set; }
        public string Recipients { get; set; }
        public string BCC { get; set; }
        public DateTime? SendOn { get; set; }
        public string Status { get; set; }
        public int? ADPFileNo { get; set; }

    }
}
