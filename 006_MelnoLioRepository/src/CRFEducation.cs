/*
 * Records an applicant's schooling, linked to CRFPersonalDetail by CRFId; the parent collects the
 * rows in CRFEducations.
 */
namespace MelnoLio.Repository
{
    public class CRFEducation
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        /// <summary>
        /// The HS, CLG and TBS groups each repeat the same seven fields, so all three levels share
        /// one row; adding another level means adding another seven properties.
        /// </summary>
        public string HSName { get; set; }
        public string HSCity { get; set; }
        public string HSState { get; set; }
        public string HSGrade { get; set; }
        /// <summary>
        /// Graduation is kept as text, not bool, so any string, including null, is accepted.
        /// </summary>
        public string HSIsGraduate { get; set; }
        public string HSMajor { get; set; }
        public string HSAbilities { get; set; }
        public string CLGName { get; set; }
        public string CLGCity { get; set; }
        public string CLGState { get; set; }
        public string CLGGrade { get; set; }
        public string CLGIsGraduate { get; set; }
        public string CLGMajor { get; set; }
        public string CLGAbilities { get; set; }
        public string TBSName { get; set; }
        public string TBSCity { get; set; }
        public string TBSState { get; set; }
        public string TBSGrade { get; set; }
        public string TBSIsGraduate { get; set; }
        public string TBSMajor { get; set; }
        public string TBSAbilities { get; set; }
        public bool IsFullTimeStudent { get; set; }
        public bool IsJCIP { get; set; }
        public bool IsInternship { get; set; }
    
        public virtual CRFPersonalDetail CRFPersonalDetail { get; set; }
    }
}
