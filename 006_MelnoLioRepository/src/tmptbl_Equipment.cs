/*
 * Describes one equipment item: its category, inventory flags and last checkout details. The class
 * only carries values and a reference to its EquipmentCategory.
 */
namespace MelnoLio.Repository
{
    using System;

    public class tmptbl_Equipment
    {
        public int EquipmentId { get; set; }
        public int CategoryId { get; set; }
        public string EquipmentName { get; set; }
        public Nullable<decimal> StartingInventory { get; set; }
        public Nullable<bool> IsFinite { get; set; }
        public Nullable<bool> IsCheckedOut { get; set; }
        /// <summary>
        /// This is a bare nullable int with no matching reference property, so nothing here turns
        /// it into a borrower object.
        /// </summary>
        public Nullable<int> LastBorrower { get; set; }
        public Nullable<System.DateTime> LastCheckoutTime { get; set; }
        public int RecOrder { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public bool IsActive { get; set; }

        public virtual EquipmentCategory EquipmentCategory { get; set; }
    }
}
