/*
 * Scheduled hours as a double for one employee in one department; this class implements no
 * interface.
 */
namespace MelnoLio.Abstraction.Reports
{
   public  class EmployeesSchedHoursBYDepartment
    {
        public int DepartmentID { get; set; }
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public double Schedulehours { get; set; }
    }
}
