/*
 * Carries the same scalar fields as EquipmentTransaction, with matching names and types, but with
 * no Equipment link, no dispute collection and no constructor, so it holds only flat values.
 */
using System;

namespace MelnoLio.Repository
{
    public partial class EquipmentTransaction_Backup
    {
        public int EquipmentTransactionId { get; set; }
        public int EquipmentId { get; set; }
        public Nullable<int> Qty { get; set; }
        public int ADPFileNo { get; set; }
        public Nullable<System.DateTime> CheckoutDate { get; set; }
        public Nullable<System.DateTime> CheckInDate { get; set; }
        public Nullable<bool> IsBorrowed { get; set; }
        public Nullable<bool> IsReturned { get; set; }
        public string AssignedBy { get; set; }
        public Nullable<int> DelegatedBy { get; set; }
        public string ReturnedTo { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
