/*
 * Flat report row pairing an equipment name with a nullable ITEMTOTAL value.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class REPORTING_UNRETURNED_ITEMS_TOTALS
    {
        public string EquipmentName { get; set; }
        public Nullable<int> ITEMTOTAL { get; set; }
    }
}
