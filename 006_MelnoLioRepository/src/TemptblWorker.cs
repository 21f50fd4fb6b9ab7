/*
 * Holds one worker record as plain settable properties: text fields, two nullable foreign-key
 * integers, and references to related rows. The constructor fills each of the twelve collection
 * properties with an empty HashSet, so a new worker can take Add calls at once. The two
 * single-object references, TemptblLegalAddress and TemptblRaceCode, start as null. Nothing here
 * reads, checks or links these values; the code that fills the object decides what they hold.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;
    
    public class TemptblWorker
    {
        /// <summary>
        /// Only objects built through this constructor get the empty sets. Every collection setter
        /// is public, so a caller can later swap a set for another collection or for null.
        /// </summary>
        public TemptblWorker()
        {
            this.TemptblCodeFields = new HashSet<TemptblCodeField>();
            this.TemptblDateFields = new HashSet<TemptblDateField>();
            this.TemptblEmails = new HashSet<TemptblEmail>();
            // TemptblEmails1 is a separate set from TemptblEmails even though both hold
            // TemptblEmail, and Landlines1 and Mobiles1 follow the same pattern. An item added to
            // one set does not appear in its twin.
            this.TemptblEmails1 = new HashSet<TemptblEmail>();
            this.TemptblGovernmentIDs = new HashSet<TemptblGovernmentID>();
            this.TemptblLandlines = new HashSet<TemptblLandline>();
            this.TemptblLandlines1 = new HashSet<TemptblLandline>();
            this.TemptblMobiles = new HashSet<TemptblMobile>();
            this.TemptblMobiles1 = new HashSet<TemptblMobile>();
            this.TemptblPhotoes = new HashSet<TemptblPhoto>();
            this.TemptblSocialInsurancePrograms = new HashSet<TemptblSocialInsuranceProgram>();
            this.TemptblWorkAssignments = new HashSet<TemptblWorkAssignment>();
        }
    
        public string associateOID { get; set; }
        public string ID { get; set; }
        /// <summary>
        /// These dates are strings, so their format is never parsed or checked, and comparing two
        /// of them compares text rather than calendar order.
        /// </summary>
        public string originalHireDate { get; set; }
        public string rehireDate { get; set; }
        public string workerStatus { get; set; }
        public string givenName { get; set; }
        public string middleName { get; set; }
        public string nickName { get; set; }
        public string familyName1 { get; set; }
        public string formattedName { get; set; }
        public string birthDate { get; set; }
        public string deathDate { get; set; }
        public string genderCodeValue { get; set; }
        public string genderCodeShortName { get; set; }
        public string maritalStatusCodeValue { get; set; }
        public string maritalStatusCodeShortName { get; set; }
        public string maritalStatusEffectiveDate { get; set; }
        /// <summary>
        /// Being nullable, this flag can be null as a third state, separate from false.
        /// </summary>
        public Nullable<bool> tobaccoUserIndicator { get; set; }
        public string salutationCodeValue { get; set; }
        public string salutationCodeShortName { get; set; }
        public string generationAffixCodeValue { get; set; }
        public string generationAffixCodeShortName { get; set; }
        public string qualificationAffixCodeValue { get; set; }
        public string qualificationAffixCodeShortName { get; set; }
        public string highestEducationLevelCodeValue { get; set; }
        public string highestEducationLevelCodeShortName { get; set; }
        /// <summary>
        /// Nothing in this class keeps these IDs in step with TemptblLegalAddress and
        /// TemptblRaceCode, so setting one side leaves the other unchanged.
        /// </summary>
        public Nullable<int> legalAddress_ID { get; set; }
        public Nullable<int> raceCode_ID { get; set; }
    
        public virtual ICollection<TemptblCodeField> TemptblCodeFields { get; set; }
        public virtual ICollection<TemptblDateField> TemptblDateFields { get; set; }
        public virtual ICollection<TemptblEmail> TemptblEmails { get; set; }
        public virtual ICollection<TemptblEmail> TemptblEmails1 { get; set; }
        public virtual ICollection<TemptblGovernmentID> TemptblGovernmentIDs { get; set; }
        public virtual ICollection<TemptblLandline> TemptblLandlines { get; set; }
        public virtual ICollection<TemptblLandline> TemptblLandlines1 { get; set; }
        public virtual TemptblLegalAddress TemptblLegalAddress { get; set; }
        public virtual ICollection<TemptblMobile> TemptblMobiles { get; set; }
        public virtual ICollection<TemptblMobile> TemptblMobiles1 { get; set; }
        public virtual ICollection<TemptblPhoto> TemptblPhotoes { get; set; }
        public virtual TemptblRaceCode TemptblRaceCode { get; set; }
        public virtual ICollection<TemptblSocialInsuranceProgram> TemptblSocialInsurancePrograms { get; set; }
        public virtual ICollection<TemptblWorkAssignment> TemptblWorkAssignments { get; set; }
    }
}
