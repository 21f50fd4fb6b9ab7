/*
 * Pairs an employee's first and last name with an equipment name and a nullable creation date.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class Viewoutstandingitemsbyemployee : IViewoutstandingitemsbyemployee
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? CreatedOn { get; set; }
        public string EquipmentName { get; set; }
    }
}
