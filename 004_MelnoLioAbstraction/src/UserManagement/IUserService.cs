/*
 * Service contract for users, roles and rights whose sixteen members match IUserRepository one for
 * one in name and signature, so an implementation can pass each call straight through.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.UserManagement
{
    public interface IUserService
    {
        IUser Login(IUser _user);

        IUser AddUser(User user);
        IUser EditUser(User user);
        bool DeleteUsers(int userId);
        IUser GetUserById(int id);
        IEnumerable<IUser> GetUsers();
        List<IRole> GetRoles();

        IRole AddRole(Role role);
        IRole EditRole(Role role);
        IRole GetRoleById(int id);

        List<IRightsMaster> GetRights();
        List<IRoleWiseRight> GetRolewiseRights(int id);
        bool UpdateRoleWiseRightsAssociation(string rightIds, int id);

        UserRoleRights GetUserRoleRightsPermissions(int userid);

        /// <summary>
        /// allRights is one string holding the rights to test, and the result is a list of strings,
        /// so callers and implementations must agree on both formats.
        /// </summary>
        List<string> CheckPermissions(string allRights, int userId);

        bool SendMailOnForgotPassword(string username);
    }
}
