/*
 * Weekly hours row for one employee holding regular, overtime, worked and scheduled hours plus
 * plusminusHours, all as doubles. This class computes none of them and implements no interface.
 */
namespace MelnoLio.Abstraction.Reports
{
   public  class EmployeesWeeklyHoursAnalysis
    {
        public int DepartmentID { get; set; }
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public double RegHours { get; set; }
        public double otHours { get; set; }
        public double WorkedHours { get; set; }
        public double schedHours { get; set; }
        public double plusminusHours { get; set; }

    }
}
