/*
 * A roster row for a department listing: name parts, age, phones, an optional end date, and
 * rating, unavailability and vacation as text.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IEmployeesByDepartmentReport
    {
        int EmployeeID { get; set; }
        string FirstName { get; set; }
        string MiddleName { get; set; }
        string LastName { get; set; }
        /// <summary>
        /// Rating, UnAvailTime and Vacation are strings, so any sorting or arithmetic on them needs
        /// parsing.
        /// </summary>
        string Rating { get; set; }
        int Age { get; set; }
        string Phone { get; set; }
        string CellPhone { get; set; }
        string UnAvailTime { get; set; }
        string Vacation { get; set; }
        DateTime? EndDate { get; set; }
    }
}
