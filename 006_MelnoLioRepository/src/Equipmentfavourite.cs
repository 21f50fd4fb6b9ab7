namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// An item an employee has marked as a favourite, with the names copied in.
    /// </summary>
    public class Equipmentfavourite
    {
        public int EquipmentfavouriteId { get; set; }
        public int ADPFileNo { get; set; }
        public string EmployeeName { get; set; }
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public bool Isfavourite { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
