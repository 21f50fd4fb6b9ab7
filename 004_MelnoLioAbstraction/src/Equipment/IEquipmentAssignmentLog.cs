/*
 * Contract for one logged borrower change on equipment. It holds the previous and the new borrower
 * ids and the time of logging, all nullable.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public interface IEquipmentAssignmentLog
    {
        int EquipmentAssignmentId { get; set; }
        Nullable<int> EquipmentId { get; set; }
        Nullable<int> PreviousBorrowerID { get; set; }
        Nullable<int> BorrowerID { get; set; }
        Nullable<System.DateTime> LoggedOn { get; set; }
    }
}
