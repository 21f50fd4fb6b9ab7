/*
 * Contract for one equipment item. It joins the item's category, stock, checkout state, last
 * borrower and display order.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public interface IEquipment
    {
        int EquipmentId { get; set; }

        int EquipmentTransactionId { get; set; }

        int CategoryId { get; set; }
        string CategoryName { get; set; }
        string EquipmentName { get; set; }
        /// <summary>
        /// StartingInventory is a nullable decimal, not an int, and the flags are nullable, so each
        /// flag has three possible states.
        /// </summary>
        Nullable<decimal> StartingInventory { get; set; }
        Nullable<bool> IsFinite { get; set; }
        
        Nullable<bool> IsCheckedOut { get; set; }
        /// <summary>
        /// LastBorrower holds the id and LastBorrowerName the name. Both can be empty.
        /// </summary>
        Nullable<int> LastBorrower { get; set; }
        string LastBorrowerName { get; set; }
        Nullable<System.DateTime> LastCheckoutTime { get; set; }
        int RecOrder { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
        bool IsActive { get; set; }
    }
}
