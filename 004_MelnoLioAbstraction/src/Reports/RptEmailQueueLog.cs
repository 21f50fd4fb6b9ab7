/*
 * Log row for one queued email. It holds subject, body, sender, recipients and BCC as strings, a
 * nullable send time, a status string, an optional ADPFileNo and the person's names.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class RptEmailQueueLog : IRptEmailQueueLog
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int EmailQueueLogId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string FromEmail { get; set; }
        /// <summary>
        /// One string rather than a list, so any splitting into addresses happens outside this
        /// class.
        /// </summary>
        public string Recipients { get; set; }
        public string BCC { get; set; }
        public DateTime? SendOn { get; set; }
        public string Status { get; set; }
        public int? ADPFileNo { get; set; }
    }
}
