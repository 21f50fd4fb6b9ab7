/*
 * Contract for the CRF record that holds every other part. It carries the person's contact,
 * college, emergency-contact, referral and felony details, plus a Status and a Note. The
 * authorization, availability, military service, education and job preference parts are held one
 * per record. Employment histories, references and notes are collections. These navigation members
 * use the concrete CRF classes rather than their interfaces, so implementations are bound to those
 * classes.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFPersonalDetails
    {

        int Id { get; set; }

        
        string FirstName { get; set; }


        string MiddleName { get; set; }

        
        string LastName { get; set; }


        /// <summary>
        /// SSN is kept as a string here and again in the authorization part.
        /// </summary>
        string SSN { get; set; }
        string Address { get; set; }


        string City { get; set; }


        string State { get; set; }


        int? Zip { get; set; }

        
        long? Phone { get; set; }


        long?  CellPhone { get; set; }


        string Email { get; set; }

        string CLGAddress { get; set; }


        string CLGCity { get; set; }


        string CLGState { get; set; }


        int? CLGZip { get; set; }


        string EmergencyName { get; set; }


        string EmergencyRelationship { get; set; }


        long? EmergencyPhone { get; set; }


        long? EmergencyAltPhone { get; set; }


        bool IsEverEmployedByVALNEVIK { get; set; }


        string EmployedYearDept { get; set; }


        string HearAboutUsIn { get; set; }

        
        string HearAboutUsInOther { get; set; }


        string RefVALNEVIKEmp { get; set; }


        bool? IsRelativesInVALNEVIK { get; set; }


        string RelativesNameInVALNEVIK { get; set; }


        bool IsDrivingLicense { get; set; }


        bool IsFelony { get; set; }


        string FelonyDetails { get; set; }


        string FelonyFile { get; set; }


        string Status { get; set; }


        string Note { get; set; }


        DateTime CreatedDate { get; set; }

         /// <summary>
         /// The names are plural, yet this and the next three, like CRFJobPreferences, each hold a
         /// single object.
         /// </summary>
         CRFAuthorization CRFAuthorizations { get; set; }
        CRFAvailability CRFAvailabilities { get; set; }
        CRFMilitaryService CRFMilitaryServices { get; set; }
         CRFEducation CRFEducations { get; set; }

        ICollection<CRFEmploymentHistory> CRFEmploymentHistories { get; set; }
        CRFJobPreference CRFJobPreferences { get; set; }

        ICollection<CRFReferenceList> CRFReferenceLists { get; set; }
         ICollection<CRFNote> CRFNoteList { get; set; }
    }
}
