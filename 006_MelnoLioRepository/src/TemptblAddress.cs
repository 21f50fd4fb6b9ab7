/*
 * Stages an address as unparsed strings: three lines, city, postal code, country, and subdivision
 * code, name and type. One row may be shared by many work assignments, each pointing to it through
 * its address_ID.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Staging row for the home work location address of a work assignment.
    /// </summary>
    public class TemptblAddress
    {
        public TemptblAddress()
        {
            // Starts empty, so an address can gain assignments without a null check.
            this.TemptblWorkAssignments = new HashSet<TemptblWorkAssignment>();
        }

        public int ID { get; set; }
        public string lineOne { get; set; }
        public string lineTwo { get; set; }
        public string lineThree { get; set; }
        public string cityName { get; set; }
        public string postalCode { get; set; }
        public string countryCode { get; set; }
        public string countrySubdivisionCodeValue { get; set; }
        public string countrySubdivisionShortName { get; set; }
        public string countrySubdivisionType { get; set; }

        public virtual ICollection<TemptblWorkAssignment> TemptblWorkAssignments { get; set; }
    }
}
