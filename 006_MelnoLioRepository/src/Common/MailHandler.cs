using MelnoLio.Abstraction.Employee;
using System.Net.Mail;
using Account = MelnoLio.Abstraction.Login.Account;
using Department = MelnoLio.Abstraction.Department.Department;
using MelnoLio.Abstraction.EmailService;

namespace MelnoLio.Repository.Common
{
    /// <summary>
    /// Holds an employee, department and current hours for a staff notification. Each instance
    /// opens its own HRMSEntities context at construction.
    /// </summary>
    public class MailHandler
    {
        public Employee Employee { get; set; }
        public int DepartmentId { get; set; }
        public double CurrentHours { get; set; }
        private readonly IEmailService EmailService;
        private readonly HRMSEntities _context = new HRMSEntities();
        public MailHandler(Employee employee, int departmentId, IEmailService emailService)
        {
            this.Employee = employee;
            DepartmentId = departmentId;
            EmailService = emailService;
        }
    }
}
