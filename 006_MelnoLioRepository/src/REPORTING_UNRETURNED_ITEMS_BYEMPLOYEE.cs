/*
 * Flat report row giving an employee's first and last name with an equipment name and a nullable
 * CreatedOn.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class REPORTING_UNRETURNED_ITEMS_BYEMPLOYEE
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public string EquipmentName { get; set; }
    }
}
