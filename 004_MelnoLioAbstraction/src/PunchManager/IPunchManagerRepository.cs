/*
 * Data-access contract for punches. Add and update take the concrete PunchManager and return
 * IPunchManager, reads return the reduced IGetPunchManager, and employees come back as untyped
 * objects.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.PunchManager
{
    public interface IPunchManagerRepository
    {
        IPunchManager AddPunchManager(PunchManager punchManager);
        IPunchManager UpdatePunchManager(PunchManager punchManager);
        bool DeletePunchManager(int ID);
        List<IGetPunchManager> GetPunchManagerByEmployeeID(int ID);
        List<object> GetAllEmployees();
        IGetPunchManager GetPunchManagerByID(int ID);
        bool PunchDataProcessing(int punchId, int employeeId);
    }
}
