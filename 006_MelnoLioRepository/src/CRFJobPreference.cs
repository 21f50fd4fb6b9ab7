/*
 * Captures an applicant's interest in each listed area plus free-text answers, linked to
 * CRFPersonalDetail through CRFId and gathered in its CRFJobPreferences collection.
 */
using System;

namespace MelnoLio.Repository
{
    public class CRFJobPreference
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        /// <summary>
        /// Each area is a nullable int, null when left blank; the class puts no range on the
        /// values, so any integer is accepted.
        /// </summary>
        public Nullable<int> AttendantsSecurityTransportation { get; set; }
        public Nullable<int> BaseballOperations { get; set; }
        public Nullable<int> Concessions { get; set; }
        public Nullable<int> DataEntry { get; set; }
        public Nullable<int> FacilitiesMaintenance { get; set; }
        public Nullable<int> HumanResources { get; set; }
        public Nullable<int> Kitchen { get; set; }
        public Nullable<int> Laundry { get; set; }
        public Nullable<int> NetworkMediaSolutions { get; set; }
        public Nullable<int> Office { get; set; }
        public Nullable<int> Photography { get; set; }
        public Nullable<int> RetailCenter { get; set; }
        public Nullable<int> StoreHouse { get; set; }
        public string ReasonForInterest { get; set; }
        public string SkillsCertifications { get; set; }
        public string WhyVALNEVIK { get; set; }
        public string HonorsActivityEtc { get; set; }
        /// <summary>
        /// Three free-text slots for preferences; nothing here stops the same text appearing in
        /// more than one.
        /// </summary>
        public string Preference1 { get; set; }
        public string Preference2 { get; set; }
        public string Preference3 { get; set; }
    
        public virtual CRFPersonalDetail CRFPersonalDetail { get; set; }
    }
}
