/*
 * One past-job entry of a CRF record, joined by CRFId. CRFPersonalDetails holds these in a
 * collection, so there can be several.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public class CRFEmploymentHistory : ICRFEmploymentHistory
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public string CompanyName { get; set; } = string.Empty;
        public DateTime? Date { get; set; }
        public string Position { get; set; } = string.Empty;
        public string SupervisorName { get; set; } = string.Empty;
        /// <summary>
        /// Stored as a number, so formatting characters cannot be kept.
        /// </summary>
        public long? Phone { get; set; }
        public string LeavingReason { get; set; } = string.Empty;
        public decimal? PayRate { get; set; }
        public bool? MayContactPE { get; set; }
    }
}
