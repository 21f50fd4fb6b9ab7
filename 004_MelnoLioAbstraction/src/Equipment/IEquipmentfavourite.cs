/*
 * Contract for one favourite link between an ADPFileNo and an equipment item. It carries the
 * employee, category and equipment names alongside their ids.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public interface IEquipmentfavourite
    {
        int EquipmentfavouriteId { get; set; }
        int ADPFileNo { get; set; }
        string EmployeeName { get; set; }
        int CategoryId { get; set; }
        string CategoryName { get; set; }
        int EquipmentId { get; set; }
        string EquipmentName { get; set; }
        /// <summary>
        /// This is a flag on the row, so a row can exist with Isfavourite set to false.
        /// </summary>
        Boolean Isfavourite { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
