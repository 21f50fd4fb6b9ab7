/*
 * One employee row of the employees-by-department report: names, rating, age, phones, and
 * unavailable time and vacation as text, with an optional end date.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class EmployeesByDepartmentReport : IEmployeesByDepartmentReport
    {
        public int EmployeeID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Rating { get; set; }
        public int Age { get; set; }
        public string Phone { get; set; }
        public string CellPhone { get; set; }
        public string UnAvailTime { get; set; }
        public string Vacation { get; set; }
        /// <summary>
        /// Nullable, so a row may carry no end date.
        /// </summary>
        public DateTime? EndDate { get; set; }
    }
}
