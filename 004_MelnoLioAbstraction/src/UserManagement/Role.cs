/*
 * A role with an active flag; its creation and update dates may be null.
 */
using System;

namespace MelnoLio.Abstraction.UserManagement
{
    public class Role : IRole
    {
        public int RoleId { get; set; }
        public string RoleName { get; set; }
        public bool IsActive { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
    }
}
