/*
 * One employee-within-department row of a weekly hours report, with scheduled hours and discrep
 * beside it.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IDepartmentWeeklyHoursAnalysis
    {
       int DepartmentID { get; set; }
       string DepartmentName { get; set; }
       int EmployeeID { get; set; }
       string EmployeeName { get; set; }

       double totalSchedHours { get; set; }
       /// <summary>
       /// The name says minutes while totalSchedHours says hours, so check which unit the filler
       /// writes before combining them.
       /// </summary>
       double workedMinutes { get; set; }
       double discrep { get; set; }
    }
}
