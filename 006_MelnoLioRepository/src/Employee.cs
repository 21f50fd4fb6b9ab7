/*
 * Entity for an employee, its navigation collections started empty by the constructor. The issue
 * desk builds display names as FirstName, a space and LastName, leaving MiddleName out. It finds
 * the badge in EmployeeBadge through ADPFileNo. It turns HomeDepartment into a name by matching it
 * to a Department's ADPCode.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A staff member, identified to the payroll source by ADPFileNo.
    /// </summary>
    public class Employee
    {
        /// <summary>
        /// Starting each collection as an empty HashSet lets a new Employee take shifts, punches
        /// and the rest before it is saved, without null checks.
        /// </summary>
        public Employee()
        {
            this.Blackouts = new HashSet<Blackout>();
            this.EmployeeDepartments = new HashSet<EmployeeDepartment>();
            this.Notes = new HashSet<Note>();
            this.ProposedScheduleEntries = new HashSet<ProposedScheduleEntry>();
            this.Punches = new HashSet<Punch>();
            this.ScheduleHistories = new HashSet<ScheduleHistory>();
            this.Vacations = new HashSet<Vacation>();
            this.Wages = new HashSet<Wage>();
        }

        public int EmployeeID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Rating { get; set; }
        public string MaritalStatus { get; set; }
        public Nullable<int> Dependants { get; set; }
        public string Phone { get; set; }
        public string SSN { get; set; }
        /// <summary>
        /// Nullable; the issue summaries show age 0 when it is missing, else the age computed from
        /// it as of today.
        /// </summary>
        public Nullable<System.DateTime> DOB { get; set; }
        public Nullable<System.DateTime> DateOfHire { get; set; }
        public Nullable<int> MaxHoursPerWeek { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// Non-nullable, so every employee has a number; it is the key for EmployeeBadge and
        /// Equipmentfavourite rows, which hold it instead of EmployeeID.
        /// </summary>
        public int ADPFileNo { get; set; }
        public string ADPStatus { get; set; }
        public Nullable<System.DateTime> SeasonStartDate { get; set; }
        public Nullable<System.DateTime> SeasonEndDate { get; set; }
        public Nullable<int> MugshotID { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        /// <summary>
        /// Nullable, unlike the IsActive flags of Department and Equipment.
        /// </summary>
        public Nullable<bool> IsActive { get; set; }
        public string CellPhone { get; set; }
        public Nullable<bool> IsCollegeStudent { get; set; }
        public string AlternatePhone { get; set; }
        public string Contact2Name { get; set; }
        public string Contact2Phone { get; set; }
        /// <summary>
        /// Holds a department's ADPCode, not its id; with no matching Department the looked-up home
        /// department name is null.
        /// </summary>
        public string HomeDepartment { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }

        public virtual ICollection<Blackout> Blackouts { get; set; }
        public virtual ICollection<EmployeeDepartment> EmployeeDepartments { get; set; }
        public virtual ICollection<Note> Notes { get; set; }
        public virtual ICollection<ProposedScheduleEntry> ProposedScheduleEntries { get; set; }
        public virtual ICollection<Punch> Punches { get; set; }
        public virtual ICollection<ScheduleHistory> ScheduleHistories { get; set; }
        public virtual ICollection<Vacation> Vacations { get; set; }
        public virtual ICollection<Wage> Wages { get; set; }
    }
}
