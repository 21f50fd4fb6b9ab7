/*
 * One logged outgoing email, as returned by the alert history queries. It holds subject, body,
 * sender, recipients, BCC and status as strings, an optional send time, first and last names, and
 * an optional ADPFileNo.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IRptEmailQueueLog
    {
        string FirstName { get; set; }
        string LastName { get; set; }
        int EmailQueueLogId { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        string FromEmail { get; set; }
        string Recipients { get; set; }
        string BCC { get; set; }
        DateTime? SendOn { get; set; }    
        string Status { get; set; }
        int? ADPFileNo { get; set; }
    }
}
