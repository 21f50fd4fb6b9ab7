/*
 * Forwards punch-in and punch-out validation, punch mail notifications and the salaried-employee
 * check to the injected ILaborLawsRepository, returning each result unchanged.
 */
namespace MelnoLio {

    using MelnoLio.Abstraction.AdminConfiguration;
    using MelnoLio.Abstraction.Employee;
    using System;

    public class LaborLawsService : ILaborLawsService {
        /// <summary>
        /// readonly, so the repository given to the constructor stays fixed for the life of the
        /// service.
        /// </summary>
        private readonly ILaborLawsRepository _laborRepository;

        public LaborLawsService(ILaborLawsRepository laborRepository) {
            this._laborRepository = laborRepository;
        }

        public bool ProcessPuchInMailNotifications(Employee e, DateTime now, int userid, int deptid) {
            return this._laborRepository.ProcessPuchInMailNotifications(e, now, userid, deptid);
        }
        public bool ProcessPuchOutMailNotifications(Employee e, DateTime PunchTime) {
            return this._laborRepository.ProcessPuchOutMailNotifications(e, PunchTime);
        }

        /// <summary>
        /// Punch-in calls take the user and department ids besides the employee and time, while
        /// punch-out calls take only the employee and the time.
        /// </summary>
        public PunchValidity ValidatePunchIn(Employee e, DateTime now, int userid, int deptid) {
            return this._laborRepository.ValidatePunchIn(e, now, userid, deptid);
        }

        public PunchValidity ValidatePunchOut(Employee e, DateTime now) {
            return this._laborRepository.ValidatePunchOut(e, now);
        }

        public bool IsSalariedEmployee(Employee e) {
            return this._laborRepository.IsSalariedEmployee(e);
        }
    }
}
