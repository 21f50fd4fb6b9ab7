/*
 * Queues notification emails in the EmailQueues table, reads them back as abstraction objects, and
 * records sent or pending messages in the EmailQueueLogs table, all through one shared
 * HRMSEntities context. GetScheduletoQuarterPunches is the producer: it finds today's scheduled
 * shifts that have no "in" punch after a configured number of minutes and calls AddEmailQueue for
 * each one. A sender then reads rows with GetEmailQueue, logs each one with AddEmailQueueLog, and
 * deletes it with RemoveEmailRow. Every write method calls SaveChanges at once, so each call
 * commits by itself.
 */
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Repository.Common;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Web;

namespace MelnoLio.Repository
{
    public class EmailRepository : IEmailRepository
    {
        private readonly HRMSEntities _context;

        public EmailRepository(HRMSEntities context)
        {
            _context = context;
        }
        /// <summary>
        /// Adds one row with Status "Pending". Recipients, sender, subject and body must be
        /// non-blank or an ArgumentException is thrown. The bcc value may be null, which
        /// GetScheduletoQuarterPunches relies on.
        /// </summary>
        public void AddEmailQueue(string recipients, string fromEmail, string subject, string body, string bcc, int adpfileno)
        {




            if (string.IsNullOrWhiteSpace(recipients))
                throw new ArgumentException("Recipients not supplied", "recipients");

            if (string.IsNullOrWhiteSpace(fromEmail))
                throw new ArgumentException("Recipients not supplied", "fromEmail");

            if (string.IsNullOrWhiteSpace(subject))
                throw new ArgumentException("Recipients not supplied", "subject");

            if (string.IsNullOrWhiteSpace(body))
                throw new ArgumentException("Recipients not supplied", "body");


            var emailQueue = new EmailQueue()
            {
                Recipients = recipients,
                Subject = subject,
                Body = body,
                BCC = bcc,
                FromEmail = fromEmail,
                ADPFileNo = adpfileno,
                Status = "Pending"
            };

            _context.EmailQueues.Add(emailQueue);
            _context.SaveChanges();
        }

        /// <summary>
        /// Copies a queued message into the log with the current local time as SendOn and Status
        /// "Send". The queue row itself is not touched here, so a caller removes it separately with
        /// RemoveEmailRow.
        /// </summary>
        public void AddEmailQueueLog(IEmailQueue queue)
        {

            if (queue == null)
                throw new NullReferenceException("EmailQueue passed having null value.");

            var emailQueueLog = new EmailQueueLog()
            {
                Subject = queue.Subject,
                Body = queue.Body,
                FromEmail = queue.FromEmail,
                Recipients = queue.Recipients,
                BCC = queue.BCC,
                SendOn = DateTime.Now,
                ADPFileNo = queue.ADPFileNo,
                Status = "Send"
            };

            _context.EmailQueueLogs.Add(emailQueueLog);
            _context.SaveChanges();
        }

        /// <summary>
        /// Returns every queue row, whatever its Status, mapped to the abstraction EmailQueue type
        /// in the order the database returns them.
        /// </summary>
        public List<IEmailQueue> GetEmailQueue()
        {

            var oUserSet = _context.EmailQueues.ToList();
            if (oUserSet == null)
                throw new NullReferenceException("No email queue available at present");

            var queue = new List<IEmailQueue>();
            foreach (var set in oUserSet)
            {
                Abstraction.EmailService.EmailQueue obj = new Abstraction.EmailService.EmailQueue()
                {
                    EmailQueueId = set.EmailQueueId,
                   Subject = set.Subject,
                    Body = set.Body,
                    FromEmail = set.FromEmail,
                    Recipients = set.Recipients,
                    BCC = set.BCC,
                    Status = set.Status,
                    ADPFileNo = set.ADPFileNo
                };
                queue.Add(obj);
            }
            return queue;
        }

        /// <summary>
        /// Each qualifying employee gets at most one alert per subject. The alert is skipped while
        /// a queue row with the same ADP file number and template subject exists (on any date), or
        /// while a log row for that pair was written today.
        /// </summary>
        public void GetScheduletoQuarterPunches()
        {
            try
            {
                DateTime filterdate = DateTime.Today;
                // Both sides are truncated to the date, so every shift starting at any time today
                // is included.
                var slotEntries = _context.ProposedScheduleEntries.Where(s => DbFunctions.TruncateTime(s.StartDate) == DbFunctions.TruncateTime(filterdate)).ToList();
                if (slotEntries.Count > 0)
                {
                    var emailTo =
                   _context.Users.Where(
                    u =>
                          (u.IsHRDistributionGroup == true && u.IsActive == true));
                    // Builds a comma-separated address list. The final Remove drops the trailing
                    // comma, so "a@x,b@x," becomes "a@x,b@x".
                    var sbEmailTo = new StringBuilder();
                    foreach (var user in emailTo)
                    {
                        sbEmailTo.Append(user.Email + ",");
                    }
                    sbEmailTo.Remove(sbEmailTo.Length - 1, 1);

                    // The template is looked up by the enum member's name string, so the template
                    // name stored in the database must match that name exactly.
                    string strNotPunchWithin15Minutes = Enum.GetName(typeof(CommonEnums.EmailTemplates), CommonEnums.EmailTemplates.NotPunchWithin15Minutes).ToString();
                    var template = _context.EmailTemplates.FirstOrDefault(t => t.TemplateName == strNotPunchWithin15Minutes && t.IsActive == true);



                    foreach (var shift in slotEntries)
                    {
                        // Only an "in" punch dated today counts, compared case-insensitively. Any
                        // later punch direction is ignored.
                        var punchInt = _context.Punches.Where(p => p.EmployeeID == shift.EmployeeID && DbFunctions.TruncateTime(p.PunchDateTime) == DbFunctions.TruncateTime(filterdate) && p.PunchDirection.ToLower() == "in").FirstOrDefault();
                        if (punchInt == null)
                        {
                            // Elapsed time is measured from the shift start to the current local
                            // time. For example, with a start of 09:00, a setting of 15 and a
                            // current time of 09:20, 20 >= 15 and the alert qualifies.
                            var diffMins = DateTime.Now.Subtract(shift.StartDate);
                            if (diffMins.TotalMinutes >= Int32.Parse(ConfigurationManager.AppSettings["scheduledpunchinMinutes"].ToString()))
                            {
                                var shiftName = shift.Shift.ShiftName;
                                var employee = _context.Employees.Where(e => e.EmployeeID == shift.EmployeeID).FirstOrDefault();
                                // Fills the {{Employee}} and {{ADPFileNo}} placeholders in the
                                // template body.
                                var body = template.EmailBody.Replace("{{Employee}}", employee.FirstName + " " + employee.LastName).Replace("{{ADPFileNo}}", employee.ADPFileNo.ToString());
                                var eqExists = _context.EmailQueues.Where(eq => eq.ADPFileNo == employee.ADPFileNo && eq.Subject == template.EmailSubject).ToList();
                               
                                var eqLogExists = _context.EmailQueueLogs.Where(eq => eq.ADPFileNo == employee.ADPFileNo && eq.Subject == template.EmailSubject && DbFunctions.TruncateTime(eq.SendOn) == DbFunctions.TruncateTime(filterdate)).ToList();
                                if (eqExists.Count == 0 && eqLogExists.Count == 0)
                                {
                                    // AddEmailQueue commits at once, so a later iteration for the
                                    // same employee finds this row through eqExists and does not
                                    // queue a duplicate.
                                    AddEmailQueue(sbEmailTo.ToString(), ConfigurationManager.AppSettings["MailFrom"].ToString(), template.EmailSubject, body, null, employee.ADPFileNo);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
       
        /// <summary>
        /// Validates like AddEmailQueue, but writes straight into the log table with Status
        /// "Pending" and SendOn set to now. No queue row is created.
        /// </summary>
        public void AddEmailQueueLogweeklythreshold(string recipients, string fromEmail, string subject, string body, string bcc, int adpfileno)
        {




            if (string.IsNullOrWhiteSpace(recipients))
                throw new ArgumentException("Recipients not supplied", "recipients");

            if (string.IsNullOrWhiteSpace(fromEmail))
                throw new ArgumentException("Recipients not supplied", "fromEmail");

            if (string.IsNullOrWhiteSpace(subject))
                throw new ArgumentException("Recipients not supplied", "subject");

            if (string.IsNullOrWhiteSpace(body))
                throw new ArgumentException("Recipients not supplied", "body");


            var emailQueue = new EmailQueueLog()
            {
                Recipients = recipients,
                Subject = subject,
                Body = body,
                BCC = bcc,
                SendOn=DateTime.Now,
                FromEmail = fromEmail,
                ADPFileNo = adpfileno,
                Status = "Pending"
            };

            _context.EmailQueueLogs.Add(emailQueue);
            _context.SaveChanges();
        }
        /// <summary>
        /// Finds the queue row by EmailQueueId, deletes it and commits.
        /// </summary>
        public void RemoveEmailRow(IEmailQueue queue)
        {




            var oQueueRow = _context.EmailQueues.FirstOrDefault(x => x.EmailQueueId == queue.EmailQueueId);
            _context.EmailQueues.Remove(oQueueRow);
            _context.SaveChanges();

        }
    }
}
