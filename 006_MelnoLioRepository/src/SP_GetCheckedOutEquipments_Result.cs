namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Row shape returned by SP_GetCheckedOutEquipments: one item still checked out.
    /// </summary>
    public class SP_GetCheckedOutEquipments_Result
    {
        public int EquipmentTransactionId { get; set; }
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public int ADPFileNo { get; set; }
        public string AssignedBy { get; set; }
        public Nullable<System.DateTime> CheckoutDate { get; set; }
        public Nullable<bool> IsFinite { get; set; }
    }
}
