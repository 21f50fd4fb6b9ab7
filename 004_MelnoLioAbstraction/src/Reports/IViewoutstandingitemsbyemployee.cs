/*
 * An outstanding item: the employee's first and last name, the equipment name and an optional
 * creation time.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IViewoutstandingitemsbyemployee
    {
        string FirstName { get;  set; }
        string LastName {get;set;}
        DateTime? CreatedOn { get; set; }
        string EquipmentName { get; set; }
    }
}
