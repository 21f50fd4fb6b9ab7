/*
 * Contract for one employee's row in a daily rollcall: department, shift times as text, checked-in
 * and submitted flags, and the check-in, check-out and break times.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IDailyRollcallItem
    {
        int RollcallSubid { get; set; }

        int Userid { get; set; }

        string Employeename { get; set; }

        string Departmentname { get; set; }

        bool IsCheckedIn { get; set; }

        string ShiftTimes { get; set; }

        /// <summary>
        /// These times are not nullable, so a time that has not been taken still holds some
        /// DateTime value.
        /// </summary>
        DateTime CheckInTime { get; set; }

        DateTime CheckOutTime { get; set; }
        DateTime BreakOutTime { get; set; }
        DateTime BreakInTime { get; set; }

        string ShiftEntryType { get; set; }

        bool IsSubmit { get; set; }

        DateTime CreatedDate { get; set; }

        DateTime SubmittedDate { get; set; }

        int DepartmentId { get; set; }
    }
}
