/*
 * Reason note tied to one check-in. It holds employee and department ids and names, an email
 * subject, the check-in time, the note text, a user, an optional creation date, shift text and a
 * PerfectAttendance string.
 */
using System;

namespace MelnoLio.Abstraction.Shift
{
    public  class EmpCheckInOutReasonnote:IEmpCheckInOutReasonnote
    {
        public int ReasonId { get; set; }
        /// <summary>
        /// ADPFileNo and EmployeeId are both held here, and this class does not link one to the
        /// other.
        /// </summary>
        public int ADPFileNo { get; set; }
        public int DepartmentId { get; set; }

        public string DepartmentName { get; set; }

        public string EmployeeName { get; set; }

        public string Emailsubject { get; set; }

        public DateTime CheckinTime { get; set; }

        public string Reasonnote { get; set; }

        public int UserId { get; set; }

        public DateTime? CreatedDate { get; set; }

        public string ShiftTimes { get; set; }

        public string PerfectAttendance { get; set; }

        public int EmployeeId { get; set; }

    }
}
