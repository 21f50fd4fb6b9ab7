/*
 * Link row pairing one user with one role, by ID and by navigation property.
 */
using MelnoLio.Abstraction;

namespace MelnoLio.Repository
{
    public class UserRole
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int RoleId { get; set; }

        public virtual Role Role { get; set; }
        public virtual User User { get; set; }
    }
}
