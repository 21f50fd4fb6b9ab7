/*
 * Equipment item view with its category ID and name, starting inventory, checkout state, last
 * borrower ID and name, an integer RecOrder, and timestamps.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public class Equipment : IEquipment
    {
        public int EquipmentId { get; set; }
        public int EquipmentTransactionId { get; set; }
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string EquipmentName { get; set; }
        /// <summary>
        /// Inventory is a decimal, so it can hold fractional amounts, and IsFinite and IsCheckedOut
        /// may be null as well as true or false.
        /// </summary>
        public decimal? StartingInventory { get; set; }
        public bool? IsFinite { get; set; }
        public bool? IsCheckedOut { get; set; }
        public int? LastBorrower { get; set; }
        public string LastBorrowerName { get; set; }
        public DateTime? LastCheckoutTime { get; set; }
        public int RecOrder { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public bool IsActive { get; set; }
    }
}
