/*
 * Contract for one schedule entry: department and employee with their names, a shift, start and
 * end times, and an entry type.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public interface IScheduleEntry
    {
        int DepartmentID { get; set; }
        String DepartmentName { get; set; }
        String ShiftName{ get; set; }
        int EmployeeID { get; set; }
        String EmployeeName { get; set; }
        String Title { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        /// <summary>
        /// In ScheduleEntryType, Work and Original share one value, so this property cannot tell
        /// them apart.
        /// </summary>
        ScheduleEntryType EntryType { get; set; }
        int? LastEditedUserID { get; set; }
        int ID { get; set; }
        String DepartmentNameTooltip { get; set; }
        String HomeDepartment { get; set; }
    }
}
