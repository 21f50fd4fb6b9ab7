/*
 * Records a reason note given for a check-in, keyed by ReasonId and standing alone with no
 * navigation properties, so department and employee names are kept as plain text next to their
 * ids.
 */
using System;

namespace MelnoLio.Repository
{
    public class CheckInOutReasonnote
    {
        public int ReasonId { get; set; }
        public int ADPFileNo { get; set; }
        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        public string EmployeeName { get; set; }
        public string Emailsubject { get; set; }
        public DateTime CheckinTime { get; set; }
        public string Reasonnote { get; set; }
        public int UserId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
    }
}
