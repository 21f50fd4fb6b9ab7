/*
 * Holds one equipment checkout record: the equipment and quantity, the ADPFileNo it belongs to,
 * checkout and check-in times, borrowed and returned flags, who assigned, delegated or received
 * it, and the disputes raised on it.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Repository
{
    public partial class EquipmentTransaction
    {
        public EquipmentTransaction()
        {
            // Starting with an empty set lets code add or loop over disputes on a new record
            // without a null check.
            this.TransactionDisputes = new HashSet<TransactionDispute>();
        }

        public int EquipmentTransactionId { get; set; }
        public int EquipmentId { get; set; }
        public Nullable<int> Qty { get; set; }
        public int ADPFileNo { get; set; }
        public Nullable<System.DateTime> CheckoutDate { get; set; }
        public Nullable<System.DateTime> CheckInDate { get; set; }
        /// <summary>
        /// Both flags are nullable, so null must be handled apart from false.
        /// </summary>
        public Nullable<bool> IsBorrowed { get; set; }
        public Nullable<bool> IsReturned { get; set; }
        public string AssignedBy { get; set; }
        public Nullable<int> DelegatedBy { get; set; }
        public string ReturnedTo { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
    
        public virtual Equipment Equipment { get; set; }
        public virtual ICollection<TransactionDispute> TransactionDisputes { get; set; }
    }
}
