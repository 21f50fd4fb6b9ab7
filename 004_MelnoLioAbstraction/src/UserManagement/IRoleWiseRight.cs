/*
 * Joins one role to one right, with separate view and update flags for that pair.
 */
namespace MelnoLio.Abstraction.UserManagement
{
    public interface IRoleWiseRight
    {
        int ID { get; set; }
        int RoleId { get; set; }
        int RightId { get; set; }
        bool IsView { get; set; }
        bool IsUpdate { get; set; }
    }
}
