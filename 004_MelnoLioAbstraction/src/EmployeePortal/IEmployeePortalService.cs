/*
 * Service contract that mirrors the single login member of IEmployeePortalRepository.
 */
using MelnoLio.Abstraction.UserManagement;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface IEmployeePortalService
    {
        IUser LoginEmployee(IUser _user);
    }
}
