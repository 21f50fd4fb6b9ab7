/*
 * Entity for an equipment item, tied to its EquipmentCategory by CategoryId, with IsCheckedOut,
 * LastBorrower and LastCheckoutTime holding its current lending state and EquipmentTransactions
 * its related transactions.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A lendable equipment item in a category.
    /// </summary>
    public class Equipment
    {
        public Equipment()
        {
            // The transaction set starts empty so a new item can be given transactions before it
            // is saved.
            this.EquipmentTransactions = new HashSet<EquipmentTransaction>();
        }

        public int EquipmentId { get; set; }
        public int CategoryId { get; set; }
        public string EquipmentName { get; set; }
        public Nullable<decimal> StartingInventory { get; set; }
        public Nullable<bool> IsFinite { get; set; }
        public Nullable<bool> IsCheckedOut { get; set; }
        /// <summary>
        /// Nullable: it and LastCheckoutTime may be empty for an item without a recorded checkout.
        /// </summary>
        public Nullable<int> LastBorrower { get; set; }
        public Nullable<System.DateTime> LastCheckoutTime { get; set; }
        public int RecOrder { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public bool IsActive { get; set; }

        public virtual EquipmentCategory EquipmentCategory { get; set; }
        public virtual ICollection<EquipmentTransaction> EquipmentTransactions { get; set; }
    }
}
