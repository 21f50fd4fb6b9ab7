/*
 * A vacation span for one employee between required start and end dates, with notes, an optional
 * user ID, created and updated times, an active flag, a description and HrsUserName text.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public class Vacation : IVacation
    {
        public int VacationId { get; set; }
        public int EmployeeId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Notes { get; set; }
        public int? UserId { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public bool IsActive { get; set; }
        public string Description { get; set; }
        public string HrsUserName { get; set; }
    }
}
