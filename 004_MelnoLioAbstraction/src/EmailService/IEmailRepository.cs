/*
 * Declares mail queue storage: add a row from raw strings, list the pending rows, remove one row,
 * and copy one row into the log.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.EmailService
{
    public interface IEmailRepository
    {
        void AddEmailQueue(string recipients, string fromEmail, string subject, string body, string bcc, int adpfileno);
        List<IEmailQueue> GetEmailQueue();
        void RemoveEmailRow(IEmailQueue queue);
        void AddEmailQueueLog(IEmailQueue queue);

        void AddEmailQueueLogweeklythreshold(string recipients, string fromEmail, string subject, string body, string bcc, int adpfileno);
        void GetScheduletoQuarterPunches();
    }

}
