using MelnoLio.Abstraction.EmailService;
using MelnoLio.Repository.Common;
using System;
using System.Configuration;
using System.Linq;

namespace MelnoLio.Repository.ADPEmployeeService
{
    /// <summary>
    /// Mails an ADP sync error to the admin e-mail address.
    /// </summary>
    public class ADPErrorEmail
    {
        private readonly IEmailService EmailService;

        /// <summary>
        /// ADPErrorEmail constructor
        /// </summary>
        /// <param name="emailService">Email Service</param>
        public ADPErrorEmail(IEmailService emailService)
        {
            EmailService = emailService;
        }

        /// <summary>
        /// Queues the SyncServiceError template to CommonSettings.AdminEmail. Nothing is queued when
        /// the template is missing or inactive, or no admin e-mail is set.
        /// </summary>
        /// <param name="error">Item1: the sync that failed (e.g. "Employee"); Item2: the error message</param>
        public void SendADPErrorEmail(Tuple<string, string> error)
        {
            string strSyncServiceError = Enum.GetName(typeof(CommonEnums.EmailTemplates), CommonEnums.EmailTemplates.SyncServiceError);
            using (HRMSEntities context = new HRMSEntities())
            {
                var template = context.EmailTemplates.FirstOrDefault(t => t.TemplateName == strSyncServiceError && t.IsActive == true);
                string recipients = CommonSettings.AdminEmail;
                if (template != null && !string.IsNullOrEmpty(recipients))
                {
                    EmailService.AddEmailQueue(recipients, ConfigurationManager.AppSettings["MailFrom"].ToString(),
                        template.EmailTemplateId, new { ServiceName = error.Item1, ErrorMessage = error.Item2 }, null);
                }
            }
        }
    }
}
