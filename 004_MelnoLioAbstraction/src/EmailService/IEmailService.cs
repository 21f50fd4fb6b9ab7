/*
 * Declares mail sending, either as direct text or as a template chosen by id and filled from a
 * data object. It also declares queuing a template mail and sending one queued row. Each send call
 * takes the SmtpClient to use.
 */
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading.Tasks;

namespace MelnoLio.Abstraction.EmailService
{
    public interface IEmailService
    {
        Task SendMail(string fromEmail, string subject, string messageBody, string recipients, SmtpClient smtpClient);
        Task SendMail(string recipients, string fromEmail, int templateId, object data, SmtpClient smtpClient);
        void AddEmailQueue(string recipients, string fromEmail, int templateId, object data, string bcc);
        /// <summary>
        /// This overload returns void, unlike the two Task-returning sends above.
        /// </summary>
        void SendMail(IEmailQueue queue, SmtpClient smtpClient);
        List<IEmailQueue> GetEmailQueue();
    }
}
