/*
 * A note attached to an applicant by CRFId, with an optional creation time and creating user id,
 * both null when unset.
 */
using System;

namespace MelnoLio.Repository
{
    public class CRFNote
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public string Note { get; set; }
        public string Value { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<int> CreatedBy { get; set; }
    
        public virtual CRFPersonalDetail CRFPersonalDetail { get; set; }
    }
}
