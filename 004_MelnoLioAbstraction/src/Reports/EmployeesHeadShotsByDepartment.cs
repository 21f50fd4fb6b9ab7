/*
 * Pairs an employee id and full name with an image stored as a string.
 */
namespace MelnoLio.Abstraction.Reports
{
  public  class EmployeesHeadShotsByDepartment : IEmployeesHeadShotsByDepartment
    {
        public int EmployeeID { get; set; }
        public string FullName { get; set; }
        public string Image { get; set; }
    }
}
