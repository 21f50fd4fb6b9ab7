/*
 * A role with an active flag, optional timestamps, and links to rights and to users.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;
    
public class Role
{

    public Role()
    {

        // Both sets start empty, so adding links needs no null check, and adding the same object
        // twice keeps one entry.
        this.RoleWiseRights = new HashSet<RoleWiseRight>();

        this.UserRoles = new HashSet<UserRole>();

    }


    public int RoleId { get; set; }

    public string RoleName { get; set; }

    public bool IsActive { get; set; }

    public Nullable<System.DateTime> CreatedOn { get; set; }

    public Nullable<System.DateTime> UpdatedOn { get; set; }



    public virtual ICollection<RoleWiseRight> RoleWiseRights { get; set; }

    public virtual ICollection<UserRole> UserRoles { get; set; }

}

}
