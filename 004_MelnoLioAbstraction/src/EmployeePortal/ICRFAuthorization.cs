/*
 * Contract for the identity details a CRF record holds for authorization: names and alias,
 * address, SSN, birth date, license data and a signature kept as a string.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFAuthorization
    {
        int Id { get; set; }

        
        /// <summary>
        /// CRFId appears, beside each type's own Id, on every CRF part type in this document except
        /// the personal details.
        /// </summary>
        int CRFId { get; set; }

        
        string FirstName { get; set; }


        string MiddleName { get; set; }


        string LastName { get; set; }


        string AliasName { get; set; }


        string Address { get; set; }


        string City { get; set; }



        string State { get; set; }


        int? ZipCode { get; set; }


        string SSN { get; set; }


        DateTime? DOB { get; set; }


        string DriverLicenseNo { get; set; }


        string StateIssuingLicense { get; set; }


        string NameOnLicense { get; set; }


        string Signature { get; set; }
    }
}
