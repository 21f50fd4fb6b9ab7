/*
 * Holds one authorization record for an applicant, tied to its parent CRFPersonalDetail through
 * CRFId and the CRFPersonalDetail navigation property; the parent keeps these rows in its
 * CRFAuthorizations collection.
 */
using System;

namespace MelnoLio.Repository
{
    public class CRFAuthorization
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string AliasName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Nullable, unlike the string fields, so a missing value is null rather than zero.
        /// </summary>
        public Nullable<int> ZipCode { get; set; }
        public string SSN { get; set; }
        public Nullable<System.DateTime> DOB { get; set; }
        public string DriverLicenseNo { get; set; }
        public string StateIssuingLicense { get; set; }
        public string NameOnLicense { get; set; }
        public string Signature { get; set; }
    
        public virtual CRFPersonalDetail CRFPersonalDetail { get; set; }
    }
}
