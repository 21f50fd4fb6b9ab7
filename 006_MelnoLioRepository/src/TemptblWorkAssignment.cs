/*
 * Stages one work assignment of a worker as received, keeping dates, file numbers and codes as
 * strings, so nothing is parsed on load. Address, base pay and wage law coverage are single
 * references, each held as a nullable int key with a matching navigation property. Extra pay
 * items, organizational units, occupational classifications and worker groups are child
 * collections that point back through their TemptblWorkAssignment_ID. The owning worker is keyed
 * by the string TemptblWorker_ID, unlike the int keys of the other links.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Staging row for a worker's work assignment; dates and codes stay as raw strings.
    /// </summary>
    public class TemptblWorkAssignment
    {
        /// <summary>
        /// Creates all four child collections empty, so a newly built assignment can take children
        /// without null checks.
        /// </summary>
        public TemptblWorkAssignment()
        {
            this.TemptblAdditionalRemunerations = new HashSet<TemptblAdditionalRemuneration>();
            this.TemptblHomeOrganizationalUnits = new HashSet<TemptblHomeOrganizationalUnit>();
            this.TemptblOccupationalClassifications = new HashSet<TemptblOccupationalClassification>();
            this.TemptblWorkerGroups = new HashSet<TemptblWorkerGroup>();
        }

        public int ID { get; set; }
        public string itemID { get; set; }
        /// <summary>
        /// A plain bool that defaults to false when unset; nothing here stops several assignments
        /// of one worker from all being true.
        /// </summary>
        public bool primaryIndicator { get; set; }
        /// <summary>
        /// These dates are strings, so comparing them as text orders them correctly only if every
        /// value has the same fixed-width format.
        /// </summary>
        public string actualStartDate { get; set; }
        public string hireDate { get; set; }
        public string terminationDate { get; set; }
        public string payrollFileNumber { get; set; }
        public string payrollGroupCode { get; set; }
        public string positionID { get; set; }
        public string payCycleCodeValue { get; set; }
        public string payCycleCodeShortName { get; set; }
        public string laborUnionCode { get; set; }
        public string laborUnionShortName { get; set; }
        public string workerTypeCode { get; set; }
        public string workerTypeShortName { get; set; }
        public string homeWorkLocationCodeValue { get; set; }
        public string homeWorkLocationCodeLongName { get; set; }
        public string assignmentStatusCode { get; set; }
        public string assignmentStatusShortName { get; set; }
        public string assignmentStatusReasonCode { get; set; }
        public string assignmentStatusReasonShortName { get; set; }
        public string jobCodeValue { get; set; }
        public string jobCodeShortName { get; set; }
        public string jobCodeLongName { get; set; }
        /// <summary>
        /// A double that is 0 when unset; its unit comes from the two standardHoursUnit strings
        /// that follow.
        /// </summary>
        public double standardHoursUnitQuantity { get; set; }
        public string standardHoursUnitCodeValue { get; set; }
        public string standardHoursUnitShortName { get; set; }
        public string TemptblWorker_ID { get; set; }
        /// <summary>
        /// Nullable, so an assignment may leave its address, base pay or wage law coverage unset.
        /// </summary>
        public Nullable<int> address_ID { get; set; }
        public Nullable<int> baseRemuneration_ID { get; set; }
        public Nullable<int> wageLawCoverage_ID { get; set; }

        public virtual TemptblAddress TemptblAddress { get; set; }
        public virtual TemptblBaseRemuneration TemptblBaseRemuneration { get; set; }
        public virtual TemptblWageLawCoverage TemptblWageLawCoverage { get; set; }
        public virtual TemptblWorker TemptblWorker { get; set; }
        public virtual ICollection<TemptblAdditionalRemuneration> TemptblAdditionalRemunerations { get; set; }
        public virtual ICollection<TemptblHomeOrganizationalUnit> TemptblHomeOrganizationalUnits { get; set; }
        public virtual ICollection<TemptblOccupationalClassification> TemptblOccupationalClassifications { get; set; }
        public virtual ICollection<TemptblWorkerGroup> TemptblWorkerGroups { get; set; }
    }
}
