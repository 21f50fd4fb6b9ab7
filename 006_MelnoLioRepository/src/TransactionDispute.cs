/*
 * Records the dispute text for one EquipmentTransaction, identified by the non-nullable
 * TransactionId, with an optional creation time.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class TransactionDispute
    {
        public int TransactionDisputeId { get; set; }
        public int TransactionId { get; set; }
        public string DisputeText { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
    
        public virtual EquipmentTransaction EquipmentTransaction { get; set; }
    }
}
