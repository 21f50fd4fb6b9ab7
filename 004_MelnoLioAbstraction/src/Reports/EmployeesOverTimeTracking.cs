/*
 * Per-employee overtime row, with hours to date and overtime hours held as doubles.
 */
namespace MelnoLio.Abstraction.Reports
{
   public  class EmployeesOverTimeTracking :IEmployeesOverTimeTracking
    {
        public int DepartmentID { get; set; }
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public double HoursToDate { get; set; }
        /// <summary>
        /// The time left is held twice, as text here and as a double in TimeLeftToOverTime1, and
        /// this class does not keep the two in step.
        /// </summary>
        public string TimeLeftToOverTime { get; set; }
        public double TimeLeftToOverTime1 { get; set; }
        public double OverTimeHours { get; set; }
        public string EmployeeLastName { get; set; }


    }
}
