/*
 * A proposed assignment of an employee to a shift over a date range, recorded by a user with a
 * creation date and an approval flag.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public class ProposedScheduleEntry : IProposedScheduleEntry
    {
        public int ProposedScheduleEntryID { get; set; }
        public int ShiftID { get; set; }
        public int UserID { get; set; }
        public int EmployeeID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsApproved { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
