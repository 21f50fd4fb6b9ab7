using MelnoLio.Abstraction.Employee;
using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public interface ILaborLawsService
    {
        bool ProcessPuchInMailNotifications(Employee.Employee e, DateTime now, int userid, int deptid);
        bool ProcessPuchOutMailNotifications(Employee.Employee e, DateTime PunchTime);
        PunchValidity ValidatePunchIn(Employee.Employee e, DateTime now, int userid, int deptid);
        PunchValidity ValidatePunchOut(Employee.Employee e, DateTime now);
        bool IsSalariedEmployee(Employee.Employee e);
    }
}
