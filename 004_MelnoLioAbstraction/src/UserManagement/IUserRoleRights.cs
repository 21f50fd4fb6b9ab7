/*
 * Holds one user's fields next to a single role and a single right, so each record can describe
 * only one role and right pair.
 */
namespace MelnoLio.Abstraction.UserManagement
{
    public interface IUserRoleRights
    {
        int UserID { get; set; }
        string UserName { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string Email { get; set; }
        bool IsActive { get; set; }
        int RoleId { get; set; }
        string RoleName { get; set; }
        bool RoleIsActive { get; set; }
        int RightId { get; set; }
        string RightName { get; set; }
    }
}
