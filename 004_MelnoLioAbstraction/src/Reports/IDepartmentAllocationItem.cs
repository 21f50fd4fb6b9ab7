/*
 * One report row that splits an employee's hours and wages by department and flags the home
 * department.
 */
namespace MelnoLio.Abstraction.Reports
{
   public interface IDepartmentAllocationItem
    {
         string EmployeeName { get; set; }
         string DepartmentName { get; set; }
         double HourTotal { get; set; }
         double WageTotal { get; set; }
         bool IsHomeDepartment { get; set; }
    }
}
