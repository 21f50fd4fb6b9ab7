/*
 * One reference for an applicant, told apart by the free-text RefType; many rows can share a CRFId
 * and are collected in the parent's CRFReferenceLists.
 */
using System;

namespace MelnoLio.Repository
{
    public class CRFReferenceList
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public string Name { get; set; }
        public Nullable<long> Phone { get; set; }
        public string HowLongKnow { get; set; }
        public string Occupation { get; set; }
        public string RefType { get; set; }
    
        public virtual CRFPersonalDetail CRFPersonalDetail { get; set; }
    }
}
