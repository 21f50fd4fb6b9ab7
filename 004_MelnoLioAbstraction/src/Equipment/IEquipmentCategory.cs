/*
 * Contract for an equipment category. IsFinite also appears on IEquipment, and IsActive is the
 * only flag here that is not nullable.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public interface IEquipmentCategory
    {
        int CategoryId { get; set; }
        string CategoryName { get; set; }
        Nullable<bool> IsFinite { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
        bool IsActive { get; set; }
    }
}
