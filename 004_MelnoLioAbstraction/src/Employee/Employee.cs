/*
 * Flat employee record: name, three address lines, several phones and two emergency contacts,
 * personal data, hire and season dates, ADP identifiers and flags. Most value-type fields are
 * nullable, so a missing value stays distinct from zero or false.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public class Employee : IEmployee
    {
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
        public int? Dependants { get; set; }
        public string Phone { get; set; }
        public string SSN { get; set; }
        public DateTime? DOB { get; set; }
        public DateTime? DateOfHire { get; set; }
        public int? MaxHoursPerWeek { get; set; }
        public string Gender { get; set; }
        public int? ADPFileNo { get; set; }
        public string ADPStatus { get; set; }
        public DateTime? SeasonStartDate { get; set; }
        public DateTime? SeasonEndDate { get; set; }
        public int? MugshotID { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        /// <summary>
        /// Nullable, so besides true and false a record can leave activity unset, and callers must
        /// handle null on its own.
        /// </summary>
        public bool? IsActive { get; set; }
        public string CellPhone { get; set; }
        public bool? IsCollegeStudent { get; set; }
        public string AlternatePhone { get; set; }
        public string Contact2Name { get; set; }
        public string Contact2Phone { get; set; }
        /// <summary>
        /// The home department is kept here as text, not as a DepartmentId.
        /// </summary>
        public string HomeDepartment { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public DateTime? CreatedOn { get; set; }
        /// <summary>
        /// Unlike the flags above, these two are non-nullable and default to false and 0 when they
        /// are not set.
        /// </summary>
        public bool IsEmpFileComplete { get; set; }
        public decimal BaseRate { get; set; }

    }
}
