/*
 * Log entry of a borrower change on one equipment item, holding the previous and new borrower IDs
 * and the logged time, all nullable.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public class EquipmentAssignmentLog: IEquipmentAssignmentLog
    {
        public int EquipmentAssignmentId { get; set; }

        public int? EquipmentId { get; set; }

        public int? PreviousBorrowerID { get; set; }

        public int? BorrowerID { get; set; }

        public DateTime? LoggedOn { get; set; }
    }
}
