/*
 * Equipment category with a name, an optional IsFinite flag, creation and update times, and an
 * active flag.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public class EquipmentCategory : IEquipmentCategory
    {
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public bool? IsFinite { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public bool IsActive { get; set; }
    }
}
