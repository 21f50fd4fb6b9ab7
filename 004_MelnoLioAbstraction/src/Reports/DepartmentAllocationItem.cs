/*
 * One employee-by-department line with double hour and wage totals and an IsHomeDepartment flag
 * that defaults to false.
 */
namespace MelnoLio.Abstraction.Reports
{
   public  class DepartmentAllocationItem : IDepartmentAllocationItem
    {
        public string EmployeeName { get; set; }
        public string DepartmentName { get; set; }
        public double HourTotal { get; set; }
        public double WageTotal { get; set; }
        public bool IsHomeDepartment { get; set; }
    }
}
