/*
 * Data-access contract for users, roles and role-to-right links, plus login, permission checks and
 * a forgot-password mail. Add and edit methods take the concrete User and Role classes but return
 * interfaces. UpdateRoleWiseRightsAssociation and CheckPermissions both take their rights as a
 * single string.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.UserManagement
{
    public interface IUserRepository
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

        List<string> CheckPermissions(string allRights, int userId);

        bool SendMailOnForgotPassword(string username);
    }
}
