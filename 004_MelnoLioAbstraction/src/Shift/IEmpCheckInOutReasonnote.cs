/*
 * Shape of one check-in or check-out reason note, combining employee, department, note text and
 * email subject fields. CheckinTime is non-nullable, so every record carries a time, while
 * CreatedDate may be null.
 */
using System;

namespace MelnoLio.Abstraction.Shift
{
    public interface IEmpCheckInOutReasonnote
    {
       int ReasonId { get; set; }
       int ADPFileNo { get; set; }
       int DepartmentId { get; set; }
       string DepartmentName { get; set; }
       string EmployeeName { get; set; }
       string Emailsubject { get; set; }
       DateTime CheckinTime { get; set; }
       string Reasonnote { get; set; }
       int UserId { get; set; }
       DateTime? CreatedDate { get; set; }
       string ShiftTimes { get; set; }
       string PerfectAttendance { get; set; }
       int EmployeeId { get; set; }
    }
}
