/*
 * Education answers of one CRF record, joined by CRFId: three student flags, then three parallel
 * groups of seven strings prefixed HS, CLG and TBS. Each group holds a name, city, state, grade,
 * graduate answer, major and abilities.
 */
namespace MelnoLio.Abstraction.EmployeePortal
{
    public class CRFEducation : ICRFEducation
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public bool IsFullTimeStudent { get; set; }
        public bool IsJCIP { get; set; }
        public bool IsInternship { get; set; }
        /// <summary>
        /// Every text field starts as string.Empty, so an untouched group reads as empty strings
        /// rather than null.
        /// </summary>
        public string HSName { get; set; } = string.Empty;
        public string HSCity { get; set; } = string.Empty;
        public string HSState { get; set; } = string.Empty;
        public string HSGrade { get; set; } = string.Empty;
        /// <summary>
        /// The graduate answer is a string, not a bool, so its allowed values are not fixed by this
        /// type.
        /// </summary>
        public string HSIsGraduate { get; set; } = string.Empty;

        public string HSMajor { get; set; } = string.Empty;
        public string HSAbilities { get; set; } = string.Empty;

        public string CLGName { get; set; } = string.Empty;
        public string CLGCity { get; set; } = string.Empty;
        public string CLGState { get; set; } = string.Empty;
        public string CLGGrade { get; set; } = string.Empty;
        public string CLGIsGraduate { get; set; } = string.Empty;
        public string CLGMajor { get; set; } = string.Empty;
        public string CLGAbilities { get; set; } = string.Empty;

        public string TBSName { get; set; } = string.Empty;
        public string TBSCity { get; set; } = string.Empty;
        public string TBSState { get; set; } = string.Empty;
        public string TBSGrade { get; set; } = string.Empty;
        public string TBSIsGraduate { get; set; } = string.Empty;
        public string TBSMajor { get; set; } = string.Empty;
        public string TBSAbilities { get; set; } = string.Empty;
    }
}
