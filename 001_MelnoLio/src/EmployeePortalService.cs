using MelnoLio.Abstraction.EmployeePortal;
using MelnoLio.Abstraction.UserManagement;

namespace MelnoLio
{
   /// <summary>
   /// Pass-through; login checks are left entirely to the repository.
   /// </summary>
   public class EmployeePortalService: IEmployeePortalService
    {
        private readonly IEmployeePortalRepository _employeePortalRepository;

        /// <summary>
        /// Employee Portal Service Constructor
        /// </summary>
        /// <param name="employeePortalRepository">Instance of Employee Portal Repository</param>
        public EmployeePortalService(IEmployeePortalRepository employeePortalRepository)
        {
            _employeePortalRepository = employeePortalRepository;
        }

        /// <summary>
        /// login Employee
        /// </summary>
        /// <param name="_user">Instance of User</param>
        /// <returns>Instance of user</returns>
        public IUser LoginEmployee(IUser _user)
        {
            return _employeePortalRepository.LoginEmployee(_user);
        }

    }
}
