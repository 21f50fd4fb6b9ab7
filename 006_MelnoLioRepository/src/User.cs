/*
 * Holds one application user's login, name and status fields, along with fourteen collections of
 * related records such as roles, departments, schedule entries and email templates. The
 * constructor gives every collection an empty HashSet, so a new user can gather related items
 * without null checks. Nothing here checks the values or links them to each other.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;
    
    public class User
    {
        /// <summary>
        /// A HashSet ignores an Add of an element equal to one it already holds. Unless the element
        /// type overrides Equals, equality means the same instance, so two separate objects with
        /// equal values are both kept.
        /// </summary>
        public User()
        {
            this.ApprovalQueues = new HashSet<ApprovalQueue>();
            this.ApprovalScheduleEntries = new HashSet<ApprovalScheduleEntry>();
            this.DepartmentDirectorMappings = new HashSet<DepartmentDirectorMapping>();
            this.EmailTemplates = new HashSet<EmailTemplate>();
            this.Notes = new HashSet<Note>();
            this.ProposedScheduleEntries = new HashSet<ProposedScheduleEntry>();
            this.PunchIssues = new HashSet<PunchIssue>();
            this.ScheduleHistories = new HashSet<ScheduleHistory>();
            this.ScheduleLogs = new HashSet<ScheduleLog>();
            this.UserDepartments = new HashSet<UserDepartment>();
            this.UserRoles = new HashSet<UserRole>();
            this.Vacations = new HashSet<Vacation>();
            this.EmailTemplateDefaults = new HashSet<EmailTemplateDefault>();
            this.ScheduleDeviations = new HashSet<ScheduleDeviation>();
        }
    
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool IsAuthenticated { get; set; }
        public bool IsActive { get; set; }
        public Nullable<System.DateTime> LastLoginDate { get; set; }
        /// <summary>
        /// CreateDate is not nullable, so when it is never set it reads as DateTime.MinValue rather
        /// than null, unlike LastLoginDate.
        /// </summary>
        public System.DateTime CreateDate { get; set; }
        /// <summary>
        /// This flag is nullable, while IsSchedulerDistributionGroup is a plain bool that defaults
        /// to false. Only this one can be left as unknown.
        /// </summary>
        public Nullable<bool> IsHRDistributionGroup { get; set; }
        public bool IsSchedulerDistributionGroup { get; set; }
    
        public virtual ICollection<ApprovalQueue> ApprovalQueues { get; set; }
        public virtual ICollection<ApprovalScheduleEntry> ApprovalScheduleEntries { get; set; }
        public virtual ICollection<DepartmentDirectorMapping> DepartmentDirectorMappings { get; set; }
        public virtual ICollection<EmailTemplate> EmailTemplates { get; set; }
        public virtual ICollection<Note> Notes { get; set; }
        public virtual ICollection<ProposedScheduleEntry> ProposedScheduleEntries { get; set; }
        public virtual ICollection<PunchIssue> PunchIssues { get; set; }
        public virtual ICollection<ScheduleHistory> ScheduleHistories { get; set; }
        public virtual ICollection<ScheduleLog> ScheduleLogs { get; set; }
        public virtual ICollection<UserDepartment> UserDepartments { get; set; }
        public virtual ICollection<UserRole> UserRoles { get; set; }
        public virtual ICollection<Vacation> Vacations { get; set; }
        public virtual ICollection<EmailTemplateDefault> EmailTemplateDefaults { get; set; }
        public virtual ICollection<ScheduleDeviation> ScheduleDeviations { get; set; }
    }
}
