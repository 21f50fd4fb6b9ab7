/*
 * Entity for a department row: the constructor gives each navigation collection an empty set, and
 * IssueRepository finds an employee's home department by matching Employee.HomeDepartment to
 * ADPCode.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A department, matched to the payroll source by ADPCode; ParentId points at its parent
    /// department.
    /// </summary>
    public class Department
    {
        public Department()
        {
            // Empty HashSets let a new Department be filled without null checks; adding the same
            // instance twice keeps one copy.
            this.DepartmentDirectorMappings = new HashSet<DepartmentDirectorMapping>();
            this.EmployeeDepartments = new HashSet<EmployeeDepartment>();
            this.ScheduleDeviations = new HashSet<ScheduleDeviation>();
            this.ScheduleTemplates = new HashSet<ScheduleTemplate>();
            this.UserDepartments = new HashSet<UserDepartment>();
        }

        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        /// <summary>
        /// The home-department lookup takes whichever matching row the query returns first, so two
        /// departments sharing a code make the result unpredictable.
        /// </summary>
        public string ADPCode { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public bool IsActive { get; set; }
        public Nullable<int> ParentId { get; set; }

        public virtual ICollection<DepartmentDirectorMapping> DepartmentDirectorMappings { get; set; }
        public virtual ICollection<EmployeeDepartment> EmployeeDepartments { get; set; }
        public virtual ICollection<ScheduleDeviation> ScheduleDeviations { get; set; }
        public virtual ICollection<ScheduleTemplate> ScheduleTemplates { get; set; }
        public virtual ICollection<UserDepartment> UserDepartments { get; set; }
    }
}
