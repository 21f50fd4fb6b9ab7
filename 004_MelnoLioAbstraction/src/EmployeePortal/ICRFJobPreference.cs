/*
 * Contract for a CRF record's job interests: one nullable int per work area, free-text answers,
 * and three numbered preference strings.
 */
namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFJobPreference
    {
        int Id { get; set; }

        int CRFId { get; set; }
        /// <summary>
        /// Thirteen area fields run from here to StoreHouse. Each is an int, not a bool, so it can
        /// carry a value beyond yes or no.
        /// </summary>
        int? AttendantsSecurityTransportation { get; set; }
        int? BaseballOperations { get; set; }
        int? Concessions { get; set; }
        int? DataEntry { get; set; }

        int? FacilitiesMaintenance { get; set; }
        int? HumanResources { get; set; }
        int? Kitchen { get; set; }
        int? Laundry { get; set; }
        int? NetworkMediaSolutions { get; set; }
        int? Office { get; set; }
        int? Photography { get; set; }
        int? RetailCenter { get; set; }
        int? StoreHouse { get; set; }
        string ReasonForInterest { get; set; }
        string SkillsCertifications { get; set; }
        string WhyVALNEVIK { get; set; }
        string HonorsActivityEtc { get; set; }
        string Preference1 { get; set; }
        string Preference2 { get; set; }
        string Preference3 { get; set; }
    }
}
