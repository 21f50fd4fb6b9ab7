/*
 * Exposes three of the repository's members: the department listing, the employee lookup by badge
 * string and badge verification.
 */
using MelnoLio.Abstraction.Employee;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.BadgeManager
{
    public interface IBadgeManagerService
    {

        IEnumerable<IBadgeManager> GetBadgeManagers(int departmentId);
        IEmployee GetEmployeeByBadgeId(string badgeId);
        bool VerifyBadge(string badgeId);
    }
}
