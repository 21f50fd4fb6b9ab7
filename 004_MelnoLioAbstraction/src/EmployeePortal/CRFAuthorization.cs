/*
 * An authorization section tied to its CRF record by CRFId. It holds the person's names, address,
 * identity and license details and a signature. Every string starts empty rather than null, while
 * ZipCode and DOB stay null until set.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
    /// <summary>
    /// Authorization section; the string fields start empty.
    /// </summary>
    public class CRFAuthorization : ICRFAuthorization
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public string FirstName { get; set; } = string.Empty;
        public string MiddleName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string AliasName { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        /// <summary>
        /// ZipCode is a number, so leading zeros are lost: 01234 is stored as 1234.
        /// </summary>
        public int? ZipCode { get; set; }
        public string SSN { get; set; } = string.Empty;
        public DateTime? DOB { get; set; }
        public string DriverLicenseNo { get; set; } = string.Empty;
        public string StateIssuingLicense { get; set; } = string.Empty;
        public string NameOnLicense { get; set; } = string.Empty;
        public string Signature { get; set; } = string.Empty;
    }
}
