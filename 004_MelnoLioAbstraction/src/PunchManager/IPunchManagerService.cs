/*
 * Service contract with the same seven members and signatures as IPunchManagerRepository.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.PunchManager
{
    public interface IPunchManagerService
    {
        IPunchManager AddPunchManager(PunchManager punchManager);
        IPunchManager UpdatePunchManager(PunchManager punchManager);
        bool DeletePunchManager(int ID);
        List<IGetPunchManager> GetPunchManagerByEmployeeID(int ID);
        List<object> GetAllEmployees();
        IGetPunchManager GetPunchManagerByID(int ID);
        /// <summary>
        /// Takes a punch id and an employee id and reports success as a bool.
        /// </summary>
        bool PunchDataProcessing(int punchId, int employeeId);
    }
}
