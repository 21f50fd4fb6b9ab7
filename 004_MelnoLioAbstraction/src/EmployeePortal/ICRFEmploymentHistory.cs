/*
 * Contract for one past job in a CRF record. Every field besides the two ids is nullable or a
 * string, so any of them may be left empty.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFEmploymentHistory
    {
        int Id { get; set; }

        int CRFId { get; set; }
        DateTime? Date { get; set; }
        string CompanyName { get; set; }
        string Position { get; set; }
        string SupervisorName { get; set; }
        long? Phone { get; set; }
        decimal? PayRate { get; set; }
        string LeavingReason { get; set; }
        bool? MayContactPE { get; set; }
    }
}
