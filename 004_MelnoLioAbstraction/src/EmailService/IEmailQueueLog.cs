/*
 * Defines a logged mail row; AddEmailQueueLog takes an IEmailQueue, and every field of that row
 * reappears here, plus an optional SendOn time.
 */
using System;

namespace MelnoLio.Abstraction.EmailService
{
    public interface IEmailQueueLog
    {
        int EmailQueueLogId { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        string FromEmail { get; set; }
        string Recipients { get; set; }
        string BCC { get; set; }
        Nullable<System.DateTime> SendOn { get; set; }
        string Status { get; set; }
        Nullable<int> ADPFileNo { get; set; }
    }
}
