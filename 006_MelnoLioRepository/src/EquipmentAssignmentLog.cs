namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Records an item passing from a previous borrower to a new one.
    /// </summary>
    public class EquipmentAssignmentLog
    {
        public int EquipmentAssignmentId { get; set; }
        public Nullable<int> EquipmentId { get; set; }
        public Nullable<int> PreviousBorrowerID { get; set; }
        public Nullable<int> BorrowerID { get; set; }
        public Nullable<System.DateTime> LoggedOn { get; set; }
    }
}
