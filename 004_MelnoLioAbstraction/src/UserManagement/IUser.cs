/*
 * User account shape used for login, editing and listing. It carries both Password and
 * RepeatPassword, role membership as a list of concrete Role objects, and Rights as plain strings.
 * IsHRDistributionGroup is nullable while IsSchedulerDistributionGroup is not, so only the first
 * can be unset.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.UserManagement
{
    public interface IUser
    {
        int UserID { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        string RepeatPassword { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string Email { get; set; }

        bool IsAuthenticated { get; set; }
        bool IsActive { get; set; }
        DateTime? LastLoginDate { get; set; }
        DateTime CreateDate { get; set; }

        List<Role> RoleTypes { get; set; }

        int? ChildAssociationCount { get; set; }

        bool? IsHRDistributionGroup { get; set; }

        bool IsSchedulerDistributionGroup { get; set; }

        List<string> Rights { get; set; }
    }
}
