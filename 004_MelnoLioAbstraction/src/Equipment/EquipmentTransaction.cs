/*
 * Transaction for one equipment item and one ADPFileNo, with an optional quantity, nullable
 * borrowed and returned flags, and the record of who handled it.
 */
using System;

namespace MelnoLio.Abstraction.Equipment
{
    public class EquipmentTransaction : IEquipmentTransaction
    {
        public int EquipmentTransactionId { get; set; }
        public int EquipmentId { get; set; }
        public int? Qty { get; set; }
        public int ADPFileNo { get; set; }
        public DateTime? InsDate { get; set; }
        public bool? IsBorrowed { get; set; }
        public bool? IsReturned { get; set; }
        /// <summary>
        /// AssignedBy and ReturnedTo are text, while DelegatedBy holds an optional integer.
        /// </summary>
        public string AssignedBy { get; set; }
        public int? DelegatedBy { get; set; }
        public string ReturnedTo { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
    }
}
