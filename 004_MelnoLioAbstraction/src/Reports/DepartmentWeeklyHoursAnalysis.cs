namespace MelnoLio.Abstraction.Reports
{
    /// <summary>
    /// Scheduled hours against worked minutes per employee within a department for one week.
    /// </summary>
    public class DepartmentWeeklyHoursAnalysis : IDepartmentWeeklyHoursAnalysis
    {
        public int DepartmentID { get; set; }
        public string DepartmentName { get; set; }
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public double totalSchedHours { get; set; }
        public double workedMinutes { get; set; }
        public double discrep { get; set; }
    }
}
