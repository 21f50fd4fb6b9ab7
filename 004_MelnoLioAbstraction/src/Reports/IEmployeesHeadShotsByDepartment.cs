/*
 * Pairs an employee ID and full name with an image held as a string.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IEmployeesHeadShotsByDepartment
    {
        int EmployeeID { get; set; }
        string FullName { get; set; }
        string Image { get; set; }
    }
}
