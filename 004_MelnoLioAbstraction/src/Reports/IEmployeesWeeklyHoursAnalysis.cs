/*
 * One employee's week in a department, with RegHours, otHours, worked hours, scheduled hours and
 * plusminusHours side by side.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IEmployeesWeeklyHoursAnalysis
    {
        int DepartmentID { get; set; }
        int EmployeeID { get; set; }
        string EmployeeName { get; set; }
        double RegHours { get; set; }
        double otHours { get; set; }
        double WorkedHours { get; set; }
        double schedHours { get; set; }
        double plusminusHours { get; set; }
    }
}
