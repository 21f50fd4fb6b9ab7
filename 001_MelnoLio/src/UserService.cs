using System.Collections.Generic;
using MelnoLio.Abstraction.UserManagement;
using MelnoLio.Validator;

namespace MelnoLio
{
    /// <summary>
    /// This class contains methods for login user and list all user.
    /// </summary>
    public class UserService : IUserService
    {
        /// <summary>
        /// Every user, role, right and password-reset operation goes through this repository.
        /// </summary>
        private readonly IUserRepository _userRepository;

        /// <summary>
        /// This constructor initialises a instance. base on the parameter passed.
        /// </summary>
        /// <param name="userRepository"></param>
        public UserService(IUserRepository userRepository)
        {
            _userRepository = userRepository;
        }

        /// <summary>
        /// A single shared validator is used by AddUser and EditUser.
        /// </summary>
        private static UserValidator UserValidator { get; } = new UserValidator();

        /// <summary>
        /// This method is used to login user
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public IUser Login(IUser user)
        {
            // The login object is passed on without validation or a null check. Whether the
            // credentials match is decided by the repository.
            return _userRepository.Login(user);
        }

        /// <summary>
        /// This method is used to Get all UserList from the respository layer.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IUser> GetUsers()
        {
            return _userRepository.GetUsers();
        }

        /// <summary>
        /// This method is used to Add new user
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public IUser AddUser(User user)
        {
            // There is no null check before this call. The only null handling is whatever
            // UserValidator.IsValid does itself.
            UserValidator.IsValid(user);
            return _userRepository.AddUser(user);
        }

        /// <summary>
        /// This method is used to Get list of all roles
        /// </summary>
        /// <returns></returns>
        public List<IRole> GetRoles()
        {
            return _userRepository.GetRoles();
        }

        /// <summary>
        /// This method is used to Edit user
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public IUser EditUser(User user)
        {
            // The same validation as AddUser, so an edit must meet every rule a new user must
            // meet.
            UserValidator.IsValid(user);
            return _userRepository.EditUser(user);
        }

        /// <summary>
        /// This method is used to Delete user by userId
        /// </summary>
        /// <returns></returns>
        public bool DeleteUsers(int userId)
        {
            return _userRepository.DeleteUsers(userId);
        }

        /// <summary>
        /// This method is used to Get user by Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IUser GetUserById(int id)
        {
            return _userRepository.GetUserById(id);
        }

        /// <summary>
        /// This method is used to Add role
        /// </summary>
        /// <param name="role"></param>
        public IRole AddRole(Role role)
        {
            // Roles are passed on without validation, unlike users.
            return _userRepository.AddRole(role);
        }

        /// <summary>
        /// This method is used to update role
        /// </summary>
        /// <param name="role"></param>
        public IRole EditRole(Role role)
        {
            return _userRepository.EditRole(role);
        }

        /// <summary>
        /// This methos is used to get roleById
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IRole GetRoleById(int id)
        {
            return _userRepository.GetRoleById(id);
        }

        /// <summary>
        /// This method is used to get list of rights
        /// </summary>
        /// <returns></returns>
        public List<IRightsMaster> GetRights()
        {
            return _userRepository.GetRights();
        }

        /// <summary>
        /// This method is used to get role wise rights
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<IRoleWiseRight> GetRolewiseRights(int id)
        {
            return _userRepository.GetRolewiseRights(id);
        }

        /// <summary>
        /// This method is used to update right wise mapping for a role
        /// </summary>
        /// <param name="rightIds"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool UpdateRoleWiseRightsAssociation(string rightIds, int id)
        {
            // Only the role id is checked. rightIds can be null or empty, and is passed on as
            // given.
            if (id <= 0)
            {
                throw new KeyNotFoundException("RoleId should not be less than equal to 0.");
            }
            return _userRepository.UpdateRoleWiseRightsAssociation(rightIds, id);
        }

        /// <summary>
        /// This method is used to get user role right permission
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public UserRoleRights GetUserRoleRightsPermissions(int userid)
        {
            return _userRepository.GetUserRoleRightsPermissions(userid);
        }


        /// <summary>
        /// This method is use to Check Permissions
        /// </summary>
        /// <param name="allRights"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<string> CheckPermissions(string allRights, int userId)
        {
            // allRights goes through as one string. The repository returns a list of strings for
            // this user.
            return _userRepository.CheckPermissions(allRights, userId);
        }

        /// <summary>
        /// This method is use to send mail on forgot password
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public bool SendMailOnForgotPassword(string username)
        {
            // No check is made that the username exists or is non-empty. Sending depends on the
            // repository.
            return _userRepository.SendMailOnForgotPassword(username);
        }
    }
}
