/*
 * Builds mail and sends it through a caller-supplied SmtpClient, either from a queued record, from
 * raw strings or from a template rendered by the template service. It also queues rendered
 * templates in the email repository. When the IsTestMode setting is true, every send path wraps
 * the content in repository template 26 and addresses it only to the TestModeMail address. The
 * queued path sends, logs and removes the row inside one transaction scope, while the other paths
 * run Send on the thread pool. Send failures are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using HandlebarsDotNet;
using NLog;
using MelnoLio.Abstraction;
using MelnoLio.Abstraction.EmailService;
using System.Configuration;
using System.Transactions;

namespace MelnoLio
{
    /// <summary>
    /// Email service
    /// </summary>
    public class EmailService : IEmailService
    {
        private readonly IEmailRepository _emailRepository;
        /// <summary>
        /// Only the second constructor sets this field, and only the third sets TemplateService.
        /// Test-mode sends need the template repository, and template-based methods need the
        /// template service.
        /// </summary>
        private ITemplateRepository _templateRepository;
        private ITemplateService TemplateService { get; }
        /// <summary>
        /// Every constructor creates a logger named after the runtime type's full name. It records
        /// transaction progress and send failures.
        /// </summary>
        protected Logger Log { get; private set; }
        public EmailService()
        {
            Log = LogManager.GetLogger(GetType().FullName);
        }
        public EmailService(IEmailRepository emailRepository, ITemplateRepository templateRepository)
        {
            Log = LogManager.GetLogger(GetType().FullName);
            this._emailRepository = emailRepository;
            this._templateRepository = templateRepository;
        }
        public EmailService(ITemplateService templateService, IEmailRepository emailRepository)
        {
            Log = LogManager.GetLogger(GetType().FullName);
            TemplateService = templateService;
            _emailRepository = emailRepository;
        }

        /// <summary>
        /// Send Mail
        /// </summary>
        /// <param name="queue">Email queue</param>
        public void SendMail(IEmailQueue queue, SmtpClient smtpClient)
        {
            MailMessage m = new MailMessage();
            // This runs outside the try, so an invalid sender address throws to the caller before
            // anything is sent or logged.
            m.From = new MailAddress(queue.FromEmail);

            // The setting goes through Convert.ToBoolean, so it must read true or false in any
            // case. A missing key throws on ToString, and any other value throws FormatException.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsTestMode"].ToString()))
            {
                var template = _templateRepository.Get(26);
                if (template == null)
                {
                    throw new NullReferenceException("No such template found in a system");
                }
                // {{Subject}} takes the real subject, and {{Recipients}} and {{mailbody}} take the
                // intended recipient list and the real body, so the test inbox shows who would
                // have received the mail. BCC is ignored in this branch.
                m.Subject = template.Subject.Replace("{{Subject}}", queue.Subject);
                m.Body = template.Body.Replace("{{Recipients}}", queue.Recipients).Replace("{{mailbody}}", queue.Body);
                m.IsBodyHtml = true;
                m.To.Add(ConfigurationManager.AppSettings["TestModeMail"].ToString());
            }
            else
            {
                m.Subject = queue.Subject;
                m.Body = queue.Body;
                m.IsBodyHtml = true;

                if (queue.Recipients != null && queue.Recipients != "")
                {

                    if (queue.Recipients.Contains(","))
                    {
                        string[] split = queue.Recipients.Split(',');
                        foreach (string s in split)
                        {
                            m.To.Add(s);
                        }
                    }
                    else
                        m.To.Add(queue.Recipients);

                }

                // BCC follows the same comma rule as the recipients, and a null or empty BCC adds
                // none.
                if (queue.BCC != null && queue.BCC != "")
                {

                    if (queue.BCC.Contains(","))
                    {
                        string[] split = queue.BCC.Split(',');
                        foreach (string s in split)
                        {
                            m.Bcc.Add(s);
                        }
                    }
                    else
                        m.Bcc.Add(new MailAddress(queue.BCC));
                }
            }

            try
            {
                // Send, log insert and queue-row removal share one ambient transaction. Complete
                // is reached only if all three succeed; otherwise disposing the scope rolls back
                // the work enlisted in it, but an SMTP send cannot be undone.
                using (TransactionScope scope = new TransactionScope())
                {
                    Log.Info("Transaction Scope Started");
                    smtpClient.Send(m);
                    _emailRepository.AddEmailQueueLog(queue);
                    _emailRepository.RemoveEmailRow(queue);
                    Log.Info("Transaction Scope completed");
                    scope.Complete();
                }
            }
            catch (Exception e)
            {
                // Only the message text is logged and nothing is rethrown, so the caller cannot
                // tell a failed send from a successful one.
                Log.Error(e.Message);
            }
        }

        /// <summary>
        /// Send Mail
        /// </summary>
        /// <param name="recipients">Recipients' email addresses</param>
        /// <param name="subject">Subject</param>
        /// <param name="messageBody">Message Body</param>
        /// <returns>Task</returns>
        public async Task SendMail(string fromEmail, string subject, string messageBody, string recipients, SmtpClient smtpClient)
        {
            MailMessage message = new MailMessage();
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsTestMode"].ToString()))
            {
                var template = _templateRepository.Get(26);
                if (template == null)
                {
                    throw new NullReferenceException("No such template found in a system");
                }
                message = new MailMessage(fromEmail, ConfigurationManager.AppSettings["TestModeMail"].ToString(), template.Subject.Replace("{{Subject}}", subject), template.Body.Replace("{{Recipients}}", recipients).Replace("{{mailbody}}", messageBody)) { IsBodyHtml = true };
            }
            else
            {
                message = new MailMessage(fromEmail, recipients, subject, messageBody) { IsBodyHtml = true };
            }

            // Send runs on a thread-pool thread, and exceptions are logged inside the lambda, so
            // the returned task completes normally even when sending fails.
            await Task.Run(() =>
            {
                try
                {
                    smtpClient.Send(message);
                }
                catch (Exception e)
                {
                    Log.Error(e.Message);
                }
            });
        }

        /// <summary>
        /// Send a email based on setting template id
        /// </summary>
        /// <param name="recipients">Recipients' email addresses</param>
        /// <param name="templateId">Template identifier</param>
        /// <param name="data">Data to process</param>
        /// <returns>Task</returns>
        public async Task SendMail(string recipients, string fromEmail, int templateId, object data, SmtpClient smtpClient)
        {
            // The rendered Subject and Body feed either the direct message or the test wrapper's
            // placeholders.
            var template = TemplateService.Process(templateId, data);
            MailMessage message = new MailMessage();
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsTestMode"].ToString()))
            {
                var testTemplate = _templateRepository.Get(26);
                if (testTemplate == null)
                {
                    throw new NullReferenceException("No such template found in a system");
                }
                message = new MailMessage(fromEmail, ConfigurationManager.AppSettings["TestModeMail"].ToString(), testTemplate.Subject.Replace("{{Subject}}", template.Subject), testTemplate.Body.Replace("{{Recipients}}", recipients).Replace("{{mailbody}}", template.Body)) { IsBodyHtml = true };
            }
            else
            {
                message = new MailMessage(fromEmail, recipients, template.Subject, template.Body) { IsBodyHtml = true };
            }
            await Task.Run(() =>
            {
                try
                {
                    smtpClient.Send(message);
                }
                catch (Exception e)
                {
                    Log.Error(e.Message);
                }
            });
        }

        /// <summary>
        /// Add an email into queue
        /// </summary>
        /// <param name="recipients">Recipients's email addresses</param>
        /// <param name="templateId">Template Identifier</param>
        /// <param name="data">Data to process.</param>
        public void AddEmailQueue(string recipients, string fromEmail, int templateId, object data, string bcc)
        {   
            // Rendering comes first; the branches below only choose which repository method queues
            // the result and with what file number.
            ITemplate template = TemplateService.Process(templateId, data);

            // Names match exactly and case-sensitively. For example, ADPFileNo = 1234 with adult1
            // = 1 goes to the weekly-threshold queue with 1234; adult1 = 0 or no adult1 queues
            // normally with 1234; no ADPFileNo queues with 0.
            if (EmailService.HasPropertyExist(data, "ADPFileNo"))
            {
                if (EmailService.HasPropertyExist(data, "adult1"))
                {
                    // Values are read by reflection and passed through Convert.ToInt32, so they
                    // must convert to an int; a null value becomes 0.
                    if (Convert.ToInt32(data.GetType().GetProperty("adult1").GetValue(data, null)) == 1)
                    {
                        _emailRepository.AddEmailQueueLogweeklythreshold(recipients, fromEmail, template.Subject, template.Body, bcc, Convert.ToInt32(data.GetType().GetProperty("ADPFileNo").GetValue(data, null)));
                    }
                    else
                    {
                        _emailRepository.AddEmailQueue(recipients, fromEmail, template.Subject, template.Body, bcc, Convert.ToInt32(data.GetType().GetProperty("ADPFileNo").GetValue(data, null)));
                    }
                }
                else
                {
                    _emailRepository.AddEmailQueue(recipients, fromEmail, template.Subject, template.Body, bcc, Convert.ToInt32(data.GetType().GetProperty("ADPFileNo").GetValue(data, null)));
                }
            }
            else
            {
                _emailRepository.AddEmailQueue(recipients, fromEmail, template.Subject, template.Body, bcc, 0);
            }
        }

        /// <summary>
        /// Get email queue
        /// </summary>
        /// <returns>List of emaill queue</returns>
        public List<IEmailQueue> GetEmailQueue()
        {
            return _emailRepository.GetEmailQueue();
        }
        /// <summary>
        /// Returns true if the runtime type of obj has a public property with exactly this name,
        /// compared ordinally. Because obj is dynamic, GetType binds at runtime.
        /// </summary>
        public static bool HasPropertyExist(dynamic obj, string property)
        {
            return ((IEnumerable<System.Reflection.PropertyInfo>)obj.GetType().GetProperties()).Where(p => p.Name.Equals(property)).Any();
        }
        /// <summary>
        /// Returns nothing and only forwards to the repository method of the same name, where any
        /// effect happens.
        /// </summary>
        public void GetScheduletoQuarterPunches()
        {

            _emailRepository.GetScheduletoQuarterPunches();
        }
    }
}
