/*
 * An employee ID and name with one scheduled-hours total, keyed by department ID.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IEmployeesSchedHoursBYDepartment
    {
       int DepartmentID { get; set; }
       int EmployeeID { get; set; }
       string EmployeeName { get; set; }
       double Schedulehours { get; set; }
    }
}
