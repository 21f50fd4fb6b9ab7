/*
 * Per-employee row for one department, tracking hours to date, time left before overtime, and
 * overtime hours.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IEmployeesOverTimeTracking
    {
        int DepartmentID { get; set; }
        int EmployeeID { get; set; }
        string EmployeeName { get; set; }
        double HoursToDate { get; set; }
        /// <summary>
        /// The time left is held twice, once here as a string and once in TimeLeftToOverTime1 as a
        /// double.
        /// </summary>
        string TimeLeftToOverTime { get; set; }
        double TimeLeftToOverTime1 { get; set; }
        double OverTimeHours { get; set; }
        string EmployeeLastName { get; set; }
    }
}
