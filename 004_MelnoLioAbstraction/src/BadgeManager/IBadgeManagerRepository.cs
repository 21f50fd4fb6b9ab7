/*
 * Declares badge record access: listing by department, add, read by id, edit and delete. It also
 * gives a list with no department filter, an employee lookup by badge string and a badge check
 * that returns a bool.
 */
using MelnoLio.Abstraction.Employee;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.BadgeManager
{
    public interface IBadgeManagerRepository
    {

        IEnumerable<IBadgeManager> GetBadgeManagers(int departmentId);
        IBadgeManager AddBadgeManager(Abstraction.BadgeManager.BadgeManager badgemanager);
        IBadgeManager GetBadgeManagerById(int id);
        IBadgeManager EditBadgeManager(Abstraction.BadgeManager.BadgeManager badgemanager);
        bool DeleteBadgeManager(int badgemanagerId);
        List<IBadgeManager> GetEmployees();
        IEmployee GetEmployeeByBadgeId(string badgeId);
        bool VerifyBadge(string badgeId);
    }
}
