/*
 * Contract for one equipment transaction row: quantity, ADPFileNo, borrowed and returned flags,
 * and who assigned, delegated and received the item.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public interface IEquipmentTransaction
    {
        int EquipmentTransactionId { get; set; }
        int EquipmentId { get; set; }
        Nullable<int> Qty { get; set; }
        int ADPFileNo { get; set; }
        Nullable<System.DateTime> InsDate { get; set; }
        Nullable<bool> IsBorrowed { get; set; }
        Nullable<bool> IsReturned { get; set; }
        /// <summary>
        /// AssignedBy and ReturnedTo are strings, while DelegatedBy is a nullable int.
        /// </summary>
        string AssignedBy { get; set; }
        Nullable<int> DelegatedBy { get; set; }
        string ReturnedTo { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
