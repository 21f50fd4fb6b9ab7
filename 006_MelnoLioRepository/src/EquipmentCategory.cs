/*
 * Entity for an equipment category, with IsFinite set at category level as well as per item; the
 * constructor starts both item collections empty.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A category of equipment items.
    /// </summary>
    public class EquipmentCategory
    {
        public EquipmentCategory()
        {
            this.Equipments = new HashSet<Equipment>();
            this.tmptbl_Equipment = new HashSet<tmptbl_Equipment>();
        }

        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public Nullable<bool> IsFinite { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public bool IsActive { get; set; }

        public virtual ICollection<Equipment> Equipments { get; set; }
        /// <summary>
        /// Navigation to tmptbl_Equipment rows, a separate entity from Equipment that also belongs
        /// to a category.
        /// </summary>
        public virtual ICollection<tmptbl_Equipment> tmptbl_Equipment { get; set; }
    }
}
