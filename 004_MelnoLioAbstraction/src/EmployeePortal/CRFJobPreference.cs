/*
 * Job-interest answers of one CRF record: four free-text answers, one nullable integer per work
 * area, and three preference strings.
 */
namespace MelnoLio.Abstraction.EmployeePortal
{
    public class CRFJobPreference : ICRFJobPreference
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public string ReasonForInterest { get; set; } = string.Empty;
        public string SkillsCertifications { get; set; } = string.Empty;
        public string WhyVALNEVIK { get; set; } = string.Empty;
        public string HonorsActivityEtc { get; set; } = string.Empty;
        /// <summary>
        /// Each work area holds an optional integer rather than a flag, so null stays distinct from
        /// every number, including zero.
        /// </summary>
        public int? AttendantsSecurityTransportation { get; set; }
        public int? BaseballOperations { get; set; }
        public int? Concessions { get; set; }
        public int? DataEntry { get; set; }
        public int? FacilitiesMaintenance { get; set; }
        public int? HumanResources { get; set; }
        public int? Kitchen { get; set; }
        public int? Laundry { get; set; }
        public int? NetworkMediaSolutions { get; set; }
        public int? Office { get; set; }
        public int? Photography { get; set; }
        public int? RetailCenter { get; set; }
        public int? StoreHouse { get; set; }
        /// <summary>
        /// Free-text preferences that start empty; nothing in this type ties them to the area
        /// fields above.
        /// </summary>
        public string Preference1 { get; set; } = string.Empty;
        public string Preference2 { get; set; } = string.Empty;
        public string Preference3 { get; set; } = string.Empty;
    }
}
