/*
 * Vacation span for one employee from StartDate to EndDate, with notes, an active flag and a
 * creation time. The linked user and the update time are nullable, so they are optional.
 */
using MelnoLio.Abstraction;
using System;

namespace MelnoLio.Repository
{
    public class Vacation
    {
        public int VacationId { get; set; }
        public int EmployeeId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Notes { get; set; }
        public Nullable<int> UserId { get; set; }
        public DateTime CreatedOn { get; set; }
        public Nullable<DateTime> UpdatedOn { get; set; }
        public bool IsActive { get; set; }

        public virtual Employee Employee { get; set; }
        public virtual User User { get; set; }
    }
}
