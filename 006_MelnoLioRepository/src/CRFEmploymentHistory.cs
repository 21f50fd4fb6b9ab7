/*
 * Holds one prior job for an applicant; several rows can share a CRFId, and the parent
 * CRFPersonalDetail gathers them in CRFEmploymentHistories.
 */
using System;

namespace MelnoLio.Repository
{
    public class CRFEmploymentHistory
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public string CompanyName { get; set; }
        public string Position { get; set; }
        public string SupervisorName { get; set; }
        public Nullable<long> Phone { get; set; }
        public Nullable<decimal> PayRate { get; set; }
        public string LeavingReason { get; set; }
        /// <summary>
        /// Nullable bool, so it has three states: yes, no, or not answered.
        /// </summary>
        public Nullable<bool> MayContactPE { get; set; }
    
        public virtual CRFPersonalDetail CRFPersonalDetail { get; set; }
    }
}
