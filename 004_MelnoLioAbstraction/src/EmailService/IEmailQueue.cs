/*
 * Defines a pending mail row: subject, body, sender, a recipients string, BCC, a status string and
 * an optional ADPFileNo.
 */
using System;

namespace MelnoLio.Abstraction.EmailService
{
    public interface IEmailQueue
    {
        int EmailQueueId { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        string FromEmail { get; set; }
        string Recipients { get; set; }
        string BCC { get; set; }
        string Status { get; set; }
        Nullable<int> ADPFileNo { get; set; }
    }


}
