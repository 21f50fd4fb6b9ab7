/*
 * Runs a console job that first calls the email service's GetScheduletoQuarterPunches and then
 * sends every queued email over SMTP. Both steps share one static EmailService, built in Main from
 * a single data context and two repositories, so Main must create it before either helper runs. A
 * failure in the scheduling step is logged and does not stop sending, while any other exception
 * ends the run after logging. The IsTestSmtpMode setting picks which SMTP settings are read.
 */
using System;
using NLog;
using System.Net.Mail;
using System.Configuration;
using MelnoLio;
using MelnoLio.Repository;
using MelnoLio.Abstraction;
using MelnoLio.Abstraction.EmailService;


namespace EmailSchedular
{
    class Program
    {
        /// <summary>
        /// Runs before Main, so Log is already set when any catch block uses it.
        /// </summary>
        static Program()
        {
            Log = LogManager.GetLogger("EmailSchedular");
        }
        /// <summary>
        /// Null until Main assigns it, so both helpers depend on Main's setup order.
        /// </summary>
        private static EmailService _emailService;
        protected static Logger Log { get; private set; }
        static void Main(string[] args)
        {
            try
            {
                Console.WriteLine("Email/Scheduing Sending Process Started");
                // Both repositories get this same context instance.
                var _hrmsEntities = new HRMSEntities();
                var _emailRepository = new EmailRepository(_hrmsEntities);
                var _templateRepository = new TemplateRepository(_hrmsEntities);
                _emailService = new EmailService(_emailRepository, _templateRepository);
                // This inner try keeps a scheduling failure from blocking the email sending that
                // follows.
                try
                {
                    Console.WriteLine("GetScheduletoQuarterPunches Process Started");
                    GetScheduletoQuarterPunches();
                    Console.WriteLine("GetScheduletoQuarterPunches Process Completed");
                }
                catch (Exception c) {
                    // Prints the inner exception when there is one, otherwise the exception
                    // itself.
                    Console.WriteLine(c.InnerException ?? c);
                    Log.Error(c.InnerException ?? c);
                }

                Console.WriteLine("Email Sending Process Started");
                GetEmailQueueAndSend();
                Console.WriteLine("Email Sending Process Completed");
                Console.WriteLine("Email/Scheduing Sending Process Completed");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.InnerException ?? e);
                Log.Error(e.InnerException ?? e);
            }
            
        }


        private static void GetEmailQueueAndSend()
        {
            // A missing key makes ToString throw, and a value other than true or false makes
            // Convert.ToBoolean throw; Main's outer catch handles both.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsTestSmtpMode"].ToString()))
            {
                // In test mode, a blank Smtpport means no email is sent.
                if (!string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["Smtpport"]))
                {
                    SmtpClient smtpClient = new SmtpClient(ConfigurationManager.AppSettings["SmtpServerclient"],
                        Convert.ToInt32(ConfigurationManager.AppSettings["Smtpport"]));

                    // Authenticates as the account the process runs under.
                    smtpClient.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;

                    var msgToSend = _emailService.GetEmailQueue();

                    foreach (var item in msgToSend)
                    {
                        _emailService.SendMail(item, smtpClient);
                    }
                }
            }
            else
            {

                SmtpClient smtpClient = new SmtpClient(ConfigurationManager.AppSettings["SmtpServer"]);

                smtpClient.EnableSsl = Convert.ToBoolean(ConfigurationManager.AppSettings["EnableSsl"].ToString());
                // Outside test mode, a blank SmtpUser means no email is sent.
                if (!string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["SmtpUser"]))
                {
                    smtpClient.Credentials = new System.Net.NetworkCredential(ConfigurationManager.AppSettings["SmtpUser"],
                                                                               ConfigurationManager.AppSettings["SmtpPass"]);

                    var msgToSend = _emailService.GetEmailQueue();

                    foreach (var item in msgToSend)
                    {
                        _emailService.SendMail(item, smtpClient);
                    }
                }
            }
        }

        private static void GetScheduletoQuarterPunches()
        {
            _emailService.GetScheduletoQuarterPunches();

        }
    }
}
