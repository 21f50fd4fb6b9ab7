using System;

namespace MelnoLio.Abstraction.Issue
{
    /// <summary>
    /// One shift on the weekly schedule, as the issue desk and the reports show it.
    /// </summary>
    public class ScheduleEntry : IScheduleEntry
    {
        public int DepartmentID { get; set; }
        public String DepartmentName { get; set; }
        public String ShiftName { get; set; }
        public int EmployeeID { get; set; }
        public String EmployeeName { get; set; }
        public String Title { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public ScheduleEntryType EntryType { get; set; }
        public int? LastEditedUserID { get; set; }
        public int ID { get; set; }
        public String DepartmentNameTooltip { get; set; }
        public String HomeDepartment { get; set; }
    }
}
