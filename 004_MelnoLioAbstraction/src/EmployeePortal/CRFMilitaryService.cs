/*
 * Military-service answers of one CRF record: an IsUSMilitary flag, branch, discharge type, an
 * optional entry date, and ADP, DCJS and LetterSent strings.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public class CRFMilitaryService : ICRFMilitaryService
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public bool IsUSMilitary { get; set; }
        public string Branch { get; set; } = string.Empty;
        public string TypeOfDischarge { get; set; } = string.Empty;
        public DateTime? DateEntered { get; set; }
        public string ADP { get; set; } = string.Empty;
        public string DCJS { get; set; } = string.Empty;
        public string LetterSent { get; set; } = string.Empty;
    }
}
