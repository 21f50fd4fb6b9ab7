using System.Collections.Generic;
using MelnoLio.Abstraction.BadgeManager;
using MelnoLio.Abstraction.Employee;

namespace MelnoLio
{
    /// <summary>
    /// Pass-through over the badge manager repository; nothing here checks ids or nulls before
    /// delegating.
    /// </summary>
    public class BadgeManagerService : IBadgeManagerService
    {
        private IBadgeManagerRepository _badgemanagerRepository;

        public BadgeManagerService(IBadgeManagerRepository repository)
        {
            _badgemanagerRepository = repository;
        }

        /// <summary>
        /// Get badge manager by department Id.
        /// </summary>
        /// <param name="departmentId">The department Id.</param>
        /// <returns>Badge manager.</returns>
        public IEnumerable<IBadgeManager> GetBadgeManagers(int departmentId)
        {
            return _badgemanagerRepository.GetBadgeManagers(departmentId);
        }

        /// <summary>
        /// Add badge manager.
        /// </summary>
        /// <param name="badgemanager">The badge manager.</param>
        /// <returns>Badge manager.</returns>
        public IBadgeManager AddBadgeManager(BadgeManager badgemanager)
        {
            return _badgemanagerRepository.AddBadgeManager(badgemanager);
        }

        /// <summary>
        /// Get badge manager by Id.
        /// </summary>
        /// <param name="id">The badge manager Id.</param>
        /// <returns>Badge manager.</returns>
        public IBadgeManager GetBadgeManagerById(int id)
        {
            return _badgemanagerRepository.GetBadgeManagerById(id);
        }

        /// <summary>
        /// Updates badge manager.
        /// </summary>
        /// <param name="badgemanager">The badge manager.</param>
        /// <returns>Badge manager.</returns>
        public IBadgeManager EditBadgeManager(BadgeManager badgemanager)
        {
            return _badgemanagerRepository.EditBadgeManager(badgemanager);
        }

        /// <summary>
        /// Deletes badge manager.
        /// </summary>
        /// <param name="badgemanagerId">The badge manager Id.</param>
        /// <returns>True if deleted.</returns>
        public bool DeleteBadgeManager(int badgemanagerId)
        {
            return _badgemanagerRepository.DeleteBadgeManager(badgemanagerId);
        }

        /// <summary>
        /// Gets all employees.
        /// </summary>
        /// <returns>List of employees.</returns>
        public List<IBadgeManager> GetEmployees()
        {
            return _badgemanagerRepository.GetEmployees();
        }

        /// <summary>
        /// A badge id is a string here, not an int, so lookups and verification go by the badge
        /// text as given.
        /// </summary>
        public IEmployee GetEmployeeByBadgeId(string badgeId)
        {
            return _badgemanagerRepository.GetEmployeeByBadgeId(badgeId);
        }

        /// <summary>
        /// Returns the repository's answer as-is; an empty or null badge id is not rejected at this
        /// layer.
        /// </summary>
        public bool VerifyBadge(string badgeId)
        {
            return _badgemanagerRepository.VerifyBadge(badgeId);
        }
    }
}
