using MelnoLio.Abstraction.Employee;
using System.Net.Mail;
using Department = MelnoLio.Abstraction.Department.Department;
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Abstraction.AdminConfiguration;
using System;
using System.Configuration;
using System.Linq;

namespace MelnoLio.Repository.Common
{
    /// <summary>
    /// Holds an employee, department and current hours for a staff notification. Each instance
    /// opens its own HRMSEntities context at construction.
    /// </summary>
    public class MailHandler
    {
        public MelnoLio.Abstraction.Employee.Employee Employee { get; set; }
        public int DepartmentId { get; set; }
        public double CurrentHours { get; set; }
        private readonly IEmailService EmailService;
        private readonly HRMSEntities _context = new HRMSEntities();
        public MailHandler(MelnoLio.Abstraction.Employee.Employee employee, int departmentId, IEmailService emailService)
        {
            this.Employee = employee;
            DepartmentId = departmentId;
            EmailService = emailService;
        }

        /// <summary>
        /// Records the notification with the employee's file number and CurrentHours, then queues
        /// its mail to the active directors of DepartmentId and the active HR distribution group.
        /// The mail is the active template named after the notification's number (any of its
        /// names, e.g. PrematureCheckIn for PunchInTooEarly), filled from data. Without such a
        /// template or any recipient address no mail is queued.
        /// </summary>
        public void Send(LaborNotificationType notificationType, object data)
        {
            _context.LaborNotifications.Add(new LaborNotification
            {
                NotificationTypeId = (int)notificationType,
                ADPFileNo = Employee.ADPFileNo.GetValueOrDefault(),
                ShiftHours = CurrentHours,
                CreatedOn = DateTime.Now
            });
            _context.SaveChanges();

            var names = Enum.GetNames(typeof(LaborNotificationType)).Where(n => Enum.Parse(typeof(LaborNotificationType), n).Equals(notificationType)).ToList();
            var template = _context.EmailTemplates.FirstOrDefault(t => names.Contains(t.TemplateName) && t.IsActive == true);
            var recipients = _context.Users.Where(u => u.IsActive && (u.IsHRDistributionGroup == true
                    || u.DepartmentDirectorMappings.Any(d => d.DepartmentId == DepartmentId)))
                .Select(u => u.Email).ToList().Where(m => !string.IsNullOrEmpty(m)).ToList();
            if (template != null && recipients.Count > 0)
            {
                EmailService.AddEmailQueue(string.Join(",", recipients), ConfigurationManager.AppSettings["MailFrom"], template.EmailTemplateId, data, null);
            }
        }
    }
}
