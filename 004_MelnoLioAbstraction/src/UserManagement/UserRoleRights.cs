/*
 * A flat row that combines a user's account fields with a role and a right; the user and the role
 * each carry their own active flag.
 */
namespace MelnoLio.Abstraction.UserManagement
{
    public class UserRoleRights : IUserRoleRights
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool IsActive { get; set; }
        public int RoleId { get; set; }
        public string RoleName { get; set; }
        public bool RoleIsActive { get; set; }
        public int RightId { get; set; }
        public string RightName { get; set; }
    }
}
