/*
 * User account holding credentials, names, email, status flags, login and creation dates, roles,
 * departments, right names, a token and distribution-group flags.
 */
using System;
using System.Collections.Generic;
using MelnoLio.Abstraction.Department;
namespace MelnoLio.Abstraction.UserManagement
{
    public class User : IUser
    {

        public int UserID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
        public string RepeatPassword { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public bool IsAuthenticated { get; set; }

        public bool IsActive { get; set; }

        public DateTime? LastLoginDate { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>
        /// RoleTypes and UserDepartments start null, while Rights starts as an empty list, so only
        /// Rights can be enumerated or added to without a null check.
        /// </summary>
        public List<Role> RoleTypes { get; set; }

        public List<MelnoLio.Abstraction.Department.Department> UserDepartments { get; set; }
        public List<string> Rights { get; set; } = new List<string>();
        public string Token { get; set; }
        public int? ChildAssociationCount { get; set; }
        /// <summary>
        /// IsHRDistributionGroup is nullable and IsSchedulerDistributionGroup is not, so only the
        /// first can be left unset; the other defaults to false.
        /// </summary>
        public bool? IsHRDistributionGroup { get; set; }
        public bool IsSchedulerDistributionGroup { get; set; }


    }
}
