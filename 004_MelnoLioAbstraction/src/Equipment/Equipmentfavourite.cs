/*
 * Per-employee favourite flag for one equipment item, keyed by ADPFileNo and EquipmentId, with the
 * category and employee names carried next to the IDs.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public class Equipmentfavourite : IEquipmentfavourite
    {
        public int EquipmentfavouriteId { get; set; }
        public int ADPFileNo { get; set; }
        public string EmployeeName { get; set; }
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public bool Isfavourite { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
    }
}
