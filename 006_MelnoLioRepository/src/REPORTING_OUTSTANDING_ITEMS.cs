/*
 * Flat report row for one equipment transaction, with borrowed, returned and finite flags,
 * AssignedBy text and an ADPFileNo.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class REPORTING_OUTSTANDING_ITEMS
    {
        public Nullable<System.DateTime> CreatedOn { get; set; }
        /// <summary>
        /// Each flag is nullable, so null is a third state apart from true and false.
        /// </summary>
        public Nullable<bool> IsBorrowed { get; set; }
        public Nullable<bool> IsReturned { get; set; }
        public string AssignedBy { get; set; }
        public string EquipmentName { get; set; }
        public int ADPFileNo { get; set; }
        public string PARENTTEXT { get; set; }
        public int EquipmentId { get; set; }
        public int EquipmentTransactionId { get; set; }
        public Nullable<bool> IsFinite { get; set; }
    }
}
