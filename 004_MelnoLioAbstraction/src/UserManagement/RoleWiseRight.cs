/*
 * Links a role to a right with separate view and update flags, both false by default.
 */
namespace MelnoLio.Abstraction.UserManagement
{
    public class RoleWiseRight : IRoleWiseRight
    {
        public int ID { get; set; }
        public int RoleId { get; set; }
        public int RightId { get; set; }
        public bool IsView { get; set; }
        public bool IsUpdate { get; set; }
    }
}
