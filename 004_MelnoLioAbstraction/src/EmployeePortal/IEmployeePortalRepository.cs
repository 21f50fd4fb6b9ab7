/*
 * Data-access contract that takes an IUser and returns an IUser for employee login.
 */
using MelnoLio.Abstraction.UserManagement;

namespace MelnoLio.Abstraction.EmployeePortal
{
   public interface IEmployeePortalRepository
    {
        IUser LoginEmployee(IUser _user);
    }
}
