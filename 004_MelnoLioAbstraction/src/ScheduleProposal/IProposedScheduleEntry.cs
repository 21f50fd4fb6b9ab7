/*
 * One employee placed on one shift for a start-to-end date span, with a UserID, an IsApproved flag
 * and a creation date.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public interface IProposedScheduleEntry
    {
        int ProposedScheduleEntryID { get; set; }
        int ShiftID { get; set; }
        int UserID { get; set; }
        int EmployeeID { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        bool IsApproved { get; set; }
        DateTime CreateDate { get; set; }
    }
}
