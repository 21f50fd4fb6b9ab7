using MelnoLio.Abstraction.Employee;
using System;
namespace MelnoLio.Abstraction.AdminConfiguration
{
    /// <summary>
    /// Punch-in and punch-out checks plus the mail notifications they trigger.
    /// </summary>
    public interface ILaborLawsRepository
    {
        /// <summary>
        /// Punch-in needs the user and department, while punch-out takes only the employee and the
        /// time.
        /// </summary>
        bool ProcessPuchInMailNotifications(Employee.Employee e, DateTime now, int userid, int deptid);
        bool ProcessPuchOutMailNotifications(Employee.Employee e, DateTime PunchTime);
        PunchValidity ValidatePunchIn(Employee.Employee e, DateTime now, int userid, int deptid);
        PunchValidity ValidatePunchOut(Employee.Employee e, DateTime now);
        bool IsSalariedEmployee(Employee.Employee e);
    }
}
