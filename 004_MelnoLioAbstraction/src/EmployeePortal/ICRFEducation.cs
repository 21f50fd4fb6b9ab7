/*
 * Contract for a CRF record's education. The same seven fields repeat for three schools under the
 * HS, CLG and TBS prefixes, and three study flags follow.
 */
namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFEducation
    {
        int Id { get; set; }


        int CRFId { get; set; }
        string HSName { get; set; }
        string HSCity { get; set; }
        string HSState { get; set; }
        string HSGrade { get; set; }
        /// <summary>
        /// Graduation is held as a string here, not a bool, and the same is true for all three
        /// schools.
        /// </summary>
        string HSIsGraduate { get; set; }

        string HSMajor { get; set; }
        string HSAbilities { get; set; }
        string CLGName { get; set; }
        string CLGCity { get; set; }
        string CLGState { get; set; }
        string CLGGrade { get; set; }
        string CLGIsGraduate { get; set; }

        string CLGMajor { get; set; }
        string CLGAbilities { get; set; }
        string TBSName { get; set; }
        string TBSCity { get; set; }
        string TBSState { get; set; }
        string TBSGrade { get; set; }
        string TBSIsGraduate { get; set; }

        string TBSMajor { get; set; }
        string TBSAbilities { get; set; }
        /// <summary>
        /// Apart from the two ids, these three flags are the only fields that are not strings.
        /// </summary>
        bool IsFullTimeStudent { get; set; }
        bool IsJCIP { get; set; }
        bool IsInternship { get; set; }
    }
}
