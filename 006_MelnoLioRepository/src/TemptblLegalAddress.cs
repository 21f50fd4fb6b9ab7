/*
 * Stages a worker's legal address as unparsed strings, including a code pair and subdivision
 * fields, and lists the workers that point to it.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Staging row for a worker's legal address.
    /// </summary>
    public class TemptblLegalAddress
    {
        public TemptblLegalAddress()
        {
            // Starts empty, so a new address can take workers without a null check.
            this.TemptblWorkers = new HashSet<TemptblWorker>();
        }

        public int ID { get; set; }
        public string lineOne { get; set; }
        public string lineTwo { get; set; }
        public string lineThree { get; set; }
        public string cityName { get; set; }
        public string postalCode { get; set; }
        public string countryCode { get; set; }
        public string codeValue { get; set; }
        public string codeLongName { get; set; }
        /// <summary>
        /// These drop the country prefix used in TemptblAddress, so code that copies between the
        /// two address types must map the names by hand.
        /// </summary>
        public string subdivisionCodeValue { get; set; }
        public string subdivisionShortName { get; set; }
        public string subdivisionType { get; set; }

        public virtual ICollection<TemptblWorker> TemptblWorkers { get; set; }
    }
}
