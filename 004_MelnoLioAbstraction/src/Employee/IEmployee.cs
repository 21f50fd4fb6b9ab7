/*
 * Defines the employee record shape that the employee and badge contracts use: identity, contact,
 * payroll and season data.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public interface IEmployee
    {
        int EmployeeID { get; set; }
        string FirstName { get; set; }
        string MiddleName { get; set; }
        string LastName { get; set; }
        string Address1 { get; set; }
        string Address2 { get; set; }
        string Address3 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostalCode { get; set; }
        string Rating { get; set; }
        string MaritalStatus { get; set; }
        /// <summary>
        /// Optional counts and dates are nullable; IsEmpFileComplete and BaseRate are plain value
        /// types, so they always hold a value.
        /// </summary>
        Nullable<int> Dependants { get; set; }
        string Phone { get; set; }
        string SSN { get; set; }
        Nullable<System.DateTime> DOB { get; set; }
        Nullable<System.DateTime> DateOfHire { get; set; }
        /// <summary>
        /// MaxHoursPerWeek may be null; the employee repository also returns default weekly
        /// maximums as strings.
        /// </summary>
        Nullable<int> MaxHoursPerWeek { get; set; }
        string Gender { get; set; }
        /// <summary>
        /// ADPFileNo is nullable here, though LaborNotification stores it as a non-null int.
        /// </summary>
        Nullable<int> ADPFileNo { get; set; }
        string ADPStatus { get; set; }
        Nullable<System.DateTime> SeasonStartDate { get; set; }
        Nullable<System.DateTime> SeasonEndDate { get; set; }
        Nullable<int> MugshotID { get; set; }
        string ContactName { get; set; }
        string ContactPhone { get; set; }
        Nullable<bool> IsActive { get; set; }
        string CellPhone { get; set; }
        Nullable<bool> IsCollegeStudent { get; set; }
        string AlternatePhone { get; set; }
        string Contact2Name { get; set; }
        string Contact2Phone { get; set; }
        /// <summary>
        /// HomeDepartment is a string here, while IDepartment marks home status with a bool.
        /// </summary>
        string HomeDepartment { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        bool IsEmpFileComplete { get; set; }
        decimal BaseRate { get; set; }
    }
}
