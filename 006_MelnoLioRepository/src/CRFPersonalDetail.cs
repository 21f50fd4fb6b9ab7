/*
 * Serves as the root record of an applicant: it holds the personal, contact, emergency and
 * screening answers itself and owns eight child collections whose rows point back to it through
 * their CRFId field. Each child class carries a matching CRFPersonalDetail navigation property, so
 * the link can be walked either way. The constructor fills every collection with an empty HashSet,
 * so callers can add children to a new instance without null checks.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Repository
{
    public class CRFPersonalDetail
    {
        /// <summary>
        /// With no Equals override on the child classes, the HashSets compare by reference: adding
        /// the same object twice keeps one entry, while two separate objects with equal values are
        /// both kept.
        /// </summary>
        public CRFPersonalDetail()
        {
            this.CRFAuthorizations = new HashSet<CRFAuthorization>();
            this.CRFAvailabilities = new HashSet<CRFAvailability>();
            this.CRFEducations = new HashSet<CRFEducation>();
            this.CRFEmploymentHistories = new HashSet<CRFEmploymentHistory>();
            this.CRFJobPreferences = new HashSet<CRFJobPreference>();
            this.CRFMilitaryServices = new HashSet<CRFMilitaryService>();
            this.CRFNotes = new HashSet<CRFNote>();
            this.CRFReferenceLists = new HashSet<CRFReferenceList>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// Non-nullable bools here default to false when unset, while the one nullable bool can
        /// also record no answer.
        /// </summary>
        public bool BelowOr18Years { get; set; }
        public Nullable<System.DateTime> BirthDay { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SSN { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public Nullable<int> Zip { get; set; }
        /// <summary>
        /// Phone numbers are held as whole numbers, so only digits fit; separators must be removed
        /// before a value is stored.
        /// </summary>
        public Nullable<long> Phone { get; set; }
        public Nullable<long> CellPhone { get; set; }
        public string Email { get; set; }
        public string CLGAddress { get; set; }
        public string CLGCity { get; set; }
        public string CLGState { get; set; }
        public Nullable<int> CLGZip { get; set; }
        public string EmergencyName { get; set; }
        public string EmergencyRelationship { get; set; }
        public Nullable<long> EmergencyPhone { get; set; }
        public Nullable<long> EmergencyAltPhone { get; set; }
        public bool IsEverEmployedByVALNEVIK { get; set; }
        public string EmployedYearDept { get; set; }
        public string HearAboutUsIn { get; set; }
        public string HearAboutUsInOther { get; set; }
        public string RefVALNEVIKEmp { get; set; }
        public Nullable<bool> IsRelativesInVALNEVIK { get; set; }
        public string RelativesNameInVALNEVIK { get; set; }
        public bool IsDrivingLicense { get; set; }
        public bool IsFelony { get; set; }
        public string FelonyDetails { get; set; }
        public string FelonyFile { get; set; }
        public string Status { get; set; }
        public string C1stRoundNote { get; set; }
        public string C2ndRoundNote { get; set; }
        public string HRRoundNote { get; set; }
        public string RejectNote { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Not nullable: if never set it holds DateTime.MinValue rather than null.
        /// </summary>
        public System.DateTime CreatedDate { get; set; }
    
        public virtual ICollection<CRFAuthorization> CRFAuthorizations { get; set; }
        public virtual ICollection<CRFAvailability> CRFAvailabilities { get; set; }
        public virtual ICollection<CRFEducation> CRFEducations { get; set; }
        public virtual ICollection<CRFEmploymentHistory> CRFEmploymentHistories { get; set; }
        public virtual ICollection<CRFJobPreference> CRFJobPreferences { get; set; }
        public virtual ICollection<CRFMilitaryService> CRFMilitaryServices { get; set; }
        public virtual ICollection<CRFNote> CRFNotes { get; set; }
        public virtual ICollection<CRFReferenceList> CRFReferenceLists { get; set; }
    }
}
