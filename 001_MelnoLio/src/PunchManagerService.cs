/*
 * Adds, updates, deletes and looks up punch manager records, lists employees and triggers punch
 * data processing, each through a direct call to the injected IPunchManagerRepository. Add and
 * update take the concrete PunchManager and return the IPunchManager interface, and no validation
 * happens before any repository call.
 */
namespace MelnoLio {
    using MelnoLio.Abstraction.PunchManager;
    using System.Collections.Generic;

    public class PunchManagerService : IPunchManagerService {

        /// <summary>
        /// Assigned only by the constructor and read by every method.
        /// </summary>
        private IPunchManagerRepository _punchManagerRepository;

        public PunchManagerService(IPunchManagerRepository repository) {
            this._punchManagerRepository = repository;
        }

        public IPunchManager AddPunchManager(PunchManager punchManager) {
            return this._punchManagerRepository.AddPunchManager(punchManager);
        }

        public IPunchManager UpdatePunchManager(PunchManager punchManager) {
            return this._punchManagerRepository.UpdatePunchManager(punchManager);
        }

        public bool DeletePunchManager(int ID) {
            return this._punchManagerRepository.DeletePunchManager(ID);
        }

        public List<IGetPunchManager> GetPunchManagerByEmployeeID(int ID) {
            return this._punchManagerRepository.GetPunchManagerByEmployeeID(ID);
        }

        /// <summary>
        /// Returns untyped objects, so callers must know the shape of each item the repository
        /// produces.
        /// </summary>
        public List<object> GetAllEmployees() {
            return this._punchManagerRepository.GetAllEmployees();
        }

        public IGetPunchManager GetPunchManagerByID(int ID) {
            return this._punchManagerRepository.GetPunchManagerByID(ID);
        }

        /// <summary>
        /// The punch id and employee id reach the repository together and its boolean is returned
        /// unchanged.
        /// </summary>
        public bool PunchDataProcessing(int punchId, int employeeId) {
            return this._punchManagerRepository.PunchDataProcessing(punchId, employeeId);
        }

    }
}
