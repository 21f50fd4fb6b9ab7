/*
 * Roll-call row for one user behind IDailyRollcallItem, holding identity and department fields,
 * check-in and submit flags, shift text and a set of time stamps.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class DailyRollcallItem : IDailyRollcallItem
    {
        public int RollcallSubid { get; set; }
        public int Userid { get; set; }
        public string Employeename { get; set; }
        public string Departmentname { get; set; }
        public bool IsCheckedIn { get; set; }
        public string ShiftTimes { get; set; }
        /// <summary>
        /// These DateTime fields are not nullable, so a time that was never recorded reads as
        /// DateTime.MinValue (0001-01-01 00:00) and can only be spotted by that value, not by null.
        /// </summary>
        public DateTime CheckInTime { get; set; }
        public DateTime CheckOutTime { get; set; }
        public DateTime BreakOutTime { get; set; }
        public DateTime BreakInTime { get; set; }
        public string ShiftEntryType { get; set; }
        public bool IsSubmit { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime SubmittedDate { get; set; }
        public int DepartmentId { get; set; }
        
    }
}
