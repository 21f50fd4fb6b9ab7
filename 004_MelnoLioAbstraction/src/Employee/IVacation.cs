/*
 * Contract for one vacation record of an employee, running from StartDate to EndDate, with audit
 * fields and an active flag.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public interface IVacation
    {
        int VacationId { get; set; }
        int EmployeeId { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        string Notes { get; set; }
        int? UserId { get; set; }
        DateTime CreatedOn { get; set; }
        /// <summary>
        /// Nullable, while CreatedOn is a plain DateTime and always holds a value.
        /// </summary>
        DateTime? UpdatedOn { get; set; }
        Boolean IsActive { get; set; }
        string Description { get; set; }

        string HrsUserName { get;  set; }
    }
}
