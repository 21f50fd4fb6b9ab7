/*
 * A schedule row for one employee on a named shift in a department, with fixed start and end
 * DateTimes. A ScheduleEntryType marks it Original, Deviation, NewChange, Deletion or Scheduled.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IIssueDeskScheduleEntry
    {
        int DepartmentID { get; set; }
        string DepartmentName { get; set; }
        string ShiftName { get; set; }
        int EmployeeID { get; set; }
        string EmployeeName { get; set; }
         string Title { get; set; }
         DateTime StartTime { get; set; }
         DateTime EndTime { get; set; }
         ScheduleEntryType EntryType { get; set; }
         int ID { get; set; }

         /// <summary>
         /// Nullable, so an entry need not record a last editor.
         /// </summary>
         int? LastEditedUserID { get; set; }
    }
}
