/*
 * Contract for a CRF record's military service entry: a US-service flag, branch, entry date and
 * discharge type, plus the ADP, DCJS and LetterSent strings.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFMilitaryService
    {
        int Id { get; set; }
        int CRFId { get; set; }
        bool IsUSMilitary { get; set; }
        string Branch { get; set; }
        DateTime? DateEntered { get; set; }
        string TypeOfDischarge { get; set; }
        string ADP { get; set; }
        string DCJS { get; set; }
        string LetterSent { get; set; }
    }
}
