/*
 * A named role with an active flag. IRoleWiseRight and IUserRole refer to it by RoleId.
 */
using System;

namespace MelnoLio.Abstraction.UserManagement
{
    public interface IRole
    {
        int RoleId { get; set; }
        string RoleName { get; set; }
        bool IsActive { get; set; }
        DateTime? CreatedOn { get; set; }
        DateTime? UpdatedOn { get; set; }
    }
}
