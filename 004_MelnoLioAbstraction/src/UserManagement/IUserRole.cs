/*
 * Links one user id to one role id.
 */
namespace MelnoLio.Abstraction.UserManagement
{
    public interface IUserRole
    {
        int Id { get; set; }
        int UserId { get; set; }
        int RoleId { get; set; }
    }
}
