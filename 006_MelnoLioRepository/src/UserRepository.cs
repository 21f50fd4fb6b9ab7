/*
 * Maps user, role and right records between the HRMSEntities context and the abstraction types,
 * and handles login, password storage and forgot-password mail. Multi-table writes (adding or
 * editing a user, adding or editing a role) run inside a TransactionScope and call SaveChanges
 * after each stage, so generated keys exist before dependent rows are added. Passwords pass
 * through Encrypt before storage and through Decrypt when read back or checked at login, and both
 * use the SecurityKey app setting, so changing that setting makes already stored passwords
 * undecryptable. Deleting a user only clears IsActive, and GetUsers and Login skip inactive users.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Transactions;
using MelnoLio.Abstraction.Department;
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Abstraction.UserManagement;
using MelnoLio.Repository.Common;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Repository over a single HRMSEntities context kept for the instance's lifetime; the instance
    /// methods that save do so through this one context, so any tracked change left pending by one
    /// call is committed by the next SaveChanges of any call.
    /// </summary>
    public class UserRepository: IUserRepository
    {
        private readonly HRMSEntities _context;
        /// <summary>
        /// Set only by the two-argument constructor; SendMailOnForgotPassword calls it when an
        /// active template exists, so that path needs an instance built with an email service.
        /// </summary>
        readonly IEmailService EmailService;
        public UserRepository(HRMSEntities context)
        {
            _context = context;
        }
        public UserRepository(HRMSEntities context, IEmailService emailService)
        {
            _context = context;
            EmailService = emailService;
        }
        #region MAA

        public IUser AddUser(Abstraction.UserManagement.User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user", "User should not be null.");
            }
            //if user is already exist in a system
            var querable = _context.Users;
            // Duplicate check lower-cases and trims both sides, so an incoming "Admin " collides
            // with a stored "admin"; a match throws ArgumentException before any row is written.
            if (querable.Count(x => x.UserName.ToLower().Trim() == user.UserName.ToLower().Trim()) > 0)
            {
                throw new ArgumentException(user.UserName + " : Username already exist in a system.");
            }
            // All saves inside this block share one ambient transaction; if an exception leaves
            // the block before Complete, disposing the scope rolls back the user, role and
            // department rows together.
            using (var context = new TransactionScope(TransactionScopeOption.Required))
            {
                // Password is stored as the Base64 output of Encrypt, and a null incoming password
                // is stored as null.
                var usr = new User()
                {
                    UserName = user.UserName,
                    FirstName = user.FirstName,
                    LastName = user.LastName,
                    Password = user.Password != null ? Encrypt(user.Password, true) : null,
                    Email = user.Email,
                    IsAuthenticated = user.IsAuthenticated,
                    LastLoginDate = null,
                    CreateDate = DateTime.Now, 
                    IsActive=true,
                    IsHRDistributionGroup = user.IsHRDistributionGroup,
                    IsSchedulerDistributionGroup = user.IsSchedulerDistributionGroup
                };

                var userMaster = _context.Users.Add(usr);
                //You will have to call SaveChange everytime even if you are saving master-details scenario.
                // Start You will get your primary key id (auto-generated) in master entity after Save Change.
                _context.SaveChanges();
                //add roles in this method-either existing ones
                foreach (var item in user.RoleTypes)
                {
                    UserRole userRole = new UserRole()
                    {
                        UserId = userMaster.UserID, //note!can retreive PK only after save changes..
                        RoleId = item.RoleId
                    };
                    _context.UserRoles.Add(userRole);
                }
                _context.SaveChanges();

                // Departments are optional; a null list simply adds no UserDepartment rows.
                if (user.UserDepartments != null)
                {
                    foreach (var item in user.UserDepartments)
                    {
                        var userDepartment = new UserDepartment()
                        {
                            UserId = userMaster.UserID,
                            DepartmentId = item.DepartmentId
                        };
                        //save details
                        _context.UserDepartments.Add(userDepartment);
                    }
                }

                _context.SaveChanges();
                // The returned object is the caller's own instance with only UserID written back;
                // its Password is still the plain input, not the stored ciphertext.
                user.UserID = userMaster.UserID;
                context.Complete();
                return user;
            }
        }

        public bool CheckADAuthentication(string UserName, string password)
        {
            // Path to you LDAP Domain 
            string domainName = ConfigurationManager.AppSettings["DomainName"];
            string path = "LDAP://" + ConfigurationManager.AppSettings["IPAddress"] + "/" + ConfigurationManager.AppSettings["LDAPPath"];
            LdapAuthentication adAuth = new LdapAuthentication(path);
            // Returns true or throws. A false result throws inside the try, is caught below and
            // rewrapped, so its final message reads "Error authenticating.Error authenticating -
            // Authentication did not succeed..."; any exception from LdapAuthentication is wrapped
            // the same way.
            try
            {
                if (true == adAuth.IsAuthenticated(domainName, UserName, password))
                {
                    return true;
                }
                else
                {
                    throw new KeyNotFoundException("Error authenticating - Authentication did not succeed.Check user name and password.");
                }
            }
            catch (Exception ex)
            {
                throw new KeyNotFoundException("Error authenticating." + ex.Message);
            }
        }

        /// <summary>
        /// Soft delete: the user row stays and only IsActive is cleared, after director mappings
        /// are removed for users holding the role in directorRole.
        /// </summary>
        public bool DeleteUsers(Int32 userId)
        {
            bool b = false;
            if (userId <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }
            var user = _context.Users.Find(userId);
            if (user == null)
            {
                throw new KeyNotFoundException("No such user found in a system");
            }
            // Deferred query; it runs only when Any evaluates it.
            var userRoles = _context.UserRoles.Where(x => x.UserId == userId);
            // RoleId 4 is the value held in directorRole; holding it makes the user's
            // DepartmentDirectorMappings rows be removed and saved before the IsActive change is
            // saved.
            var directorRole = 4;
            if (userRoles.Any(x=>x.RoleId== directorRole))
            {
                var departmentDirectors = _context.DepartmentDirectorMappings.Where(x => x.UserId == user.UserID).Select(x => x);
                _context.DepartmentDirectorMappings.RemoveRange(departmentDirectors);
                _context.SaveChanges();
            }
            // UserRoles and UserDepartments rows are left in place, so GetUserById still returns
            // this user while GetUsers and Login skip it.
            user.IsActive = false;
            _context.SaveChanges();
            // Reached only when nothing above threw, so the method returns true or throws.
            b = true;
            return b;
        }

        /// <summary>
        /// Replaces the user's department and role links wholesale, then overwrites the user's own
        /// fields, all inside one transaction scope.
        /// </summary>
        public IUser EditUser(Abstraction.UserManagement.User user)
        {
            if (user == null)
            {
                throw new KeyNotFoundException("User object should not be null.");
            }
            // usr is null for an unknown UserID; the links below are still rewritten for that id
            // and only the field update is skipped.
            var usr = _context.Users.FirstOrDefault(x => x.UserID == user.UserID);
            // Both queries are deferred; userRoles is evaluated at the director check and again at
            // RemoveRange, each time before the old roles are deleted, so it still sees the stored
            // roles.
            var userRoles = _context.UserRoles.Where(x => x.UserId == user.UserID);
            var userDepartment = _context.UserDepartments.Where(x => x.UserId == user.UserID);
            using (var context = new TransactionScope(TransactionScopeOption.Required))
            {
                // Old departments are marked for removal here; the removal is saved by whichever
                // SaveChanges runs next, together with the new department rows when a list is
                // given.
                _context.UserDepartments.RemoveRange(userDepartment);
                if (user.UserDepartments != null)
                {
                    foreach (var item in user.UserDepartments)
                    {
                        var userDept = new UserDepartment()
                        {
                            UserId = user.UserID,
                            DepartmentId = item.DepartmentId
                        };
                        //save details
                        _context.UserDepartments.Add(userDept);
                    }
                    _context.SaveChanges();
                }
                var directorRole = 4;
                // Director mappings are dropped only when the user held the role in directorRole
                // before this edit and the new RoleTypes lacks it; keeping or newly gaining that
                // role leaves mappings untouched.
                if (userRoles.Any(x => x.RoleId == directorRole) && (!user.RoleTypes.Any( x=>x.RoleId == directorRole)))
                {
                    var departmentDirectors = _context.DepartmentDirectorMappings.Where(x => x.UserId == user.UserID).Select(x => x);
                    _context.DepartmentDirectorMappings.RemoveRange(departmentDirectors);
                    _context.SaveChanges();
                }


                // Remove-then-add: a role present in both old and new lists is deleted and
                // reinserted as a new row rather than kept.
                _context.UserRoles.RemoveRange(userRoles);
                _context.SaveChanges();
                if (user.RoleTypes != null)
                {
                    foreach (var item in user.RoleTypes)
                    {
                        var userRole = new UserRole()
                        {
                            UserId = user.UserID,
                            RoleId = item.RoleId
                        };
                        //save details
                        _context.UserRoles.Add(userRole);
                    }
                    _context.SaveChanges();
                }

                if (usr != null)
                {
                    usr.UserName = user.UserName;
                    // The stored password is re-encrypted from the incoming value on every edit,
                    // and a null incoming password clears it.
                    usr.Password = user.Password != null ? Encrypt(user.Password, true) : null;
                    usr.FirstName = user.FirstName;
                    usr.LastName = user.LastName;
                    usr.Email = user.Email;
                    usr.IsAuthenticated = user.IsAuthenticated;
                    // Editing always sets IsActive, so it reactivates a user soft-deleted by
                    // DeleteUsers.
                    usr.IsActive = true;
                    usr.IsHRDistributionGroup = user.IsHRDistributionGroup;
                    usr.IsSchedulerDistributionGroup = user.IsSchedulerDistributionGroup;
                }

                _context.SaveChanges();
                context.Complete();
                
                // Returns the caller's object as given; nothing from the database is copied back.
                return user;
            }
        }
        /// <summary>
        /// Returns every role, active or not; an empty Roles table throws NullReferenceException
        /// instead of returning an empty list.
        /// </summary>
        public List<IRole> GetRoles()
        {
            List<Role> lstRepositoryRole = _context.Roles.ToList();
            List<IRole> roles = new List<IRole>();
            if (lstRepositoryRole == null || lstRepositoryRole.Count <= 0)
            {
                throw new NullReferenceException("lstRepositoryRole");
            }
            foreach (var items in lstRepositoryRole)
            {
                var r = new Abstraction.UserManagement.Role()
                {
                    RoleId = items.RoleId,
                    RoleName = items.RoleName,
                    IsActive = items.IsActive,
                    CreatedOn = items.CreatedOn,
                    UpdatedOn = items.UpdatedOn
                };
                roles.Add(r);
            }
            return roles;
        }
        /// <summary>
        /// Builds a full user view with roles and departments; unlike GetUsers it has no IsActive
        /// filter, so soft-deleted users are returned too.
        /// </summary>
        public IUser GetUserById(Int32 id)
        {
            if (id <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }
            var user = _context.Users.FirstOrDefault(u => u.UserID == id);
            if (user == null)
            {
                // A non-positive id gives KeyNotFoundException, while a positive id with no row
                // gives NullReferenceException.
                throw new NullReferenceException("No such userid found in a system");
            }

            var userRoles = _context.UserRoles.Where(u => u.UserId == id);
            List<Abstraction.UserManagement.Role> tmpRoles = new List<Abstraction.UserManagement.Role>();
            // One Roles lookup per UserRole row; only RoleId and RoleName are copied, not IsActive
            // or the dates.
            foreach (var role in userRoles)
            {
                var roleName= _context.Roles.FirstOrDefault(r => r.RoleId == role.RoleId);
                Abstraction.UserManagement.Role x = new Abstraction.UserManagement.Role()
                {
                    RoleId= roleName.RoleId,
                    RoleName=roleName.RoleName
                };
                tmpRoles.Add(x);
            }
            var d = _context.UserDepartments.Where(u => u.UserId == id);
            List<Abstraction.Department.Department> tmpDepartments = new List<Abstraction.Department.Department>();
            foreach (var department in d)
            {
                var dep = _context.Departments.FirstOrDefault(r => r.DepartmentId == department.DepartmentId);
                Abstraction.Department.Department dps = new Abstraction.Department.Department()
                {
                    DepartmentId = dep.DepartmentId,
                    DepartmentName = dep.DepartmentName
                };
                tmpDepartments.Add(dps);
            }

            // Password is returned decrypted to plain text, using the same SecurityKey that
            // Encrypt used.
            Abstraction.UserManagement.User usr = new Abstraction.UserManagement.User()
            {
                UserID = user.UserID,
                UserName = user.UserName,
                Password = user.Password != null?Decrypt(user.Password, true):null,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Email = user.Email,
                IsAuthenticated = user.IsAuthenticated,
                LastLoginDate = user.LastLoginDate,
                CreateDate = user.CreateDate,
                RoleTypes = tmpRoles,
                UserDepartments = tmpDepartments,
                IsHRDistributionGroup = user.IsHRDistributionGroup,
                IsSchedulerDistributionGroup = user.IsSchedulerDistributionGroup
            };

            return usr;
        }
        /// <summary>
        /// Lists active users only; for each one it runs separate queries for roles, each role's
        /// name, departments, each department's name and the director-mapping count.
        /// </summary>
        public IEnumerable<IUser> GetUsers()
        {
            List<User> lstUser = _context.Users.Where(x => x.IsActive == true).ToList();
            List<IUser> lstRepositoryUsers = new List<IUser>();
            foreach (var user in lstUser)
            {
                // ToList materializes the rows before the nested lookups run against the same
                // context.
                var userRoles = _context.UserRoles.Where(r => r.UserId == user.UserID).ToList();
                List<Abstraction.UserManagement.Role> tmpRoles = new List<Abstraction.UserManagement.Role>();
                foreach (var role in userRoles)
                {
                    var roleName = _context.Roles.FirstOrDefault(r => r.RoleId == role.RoleId);
                    Abstraction.UserManagement.Role x = new Abstraction.UserManagement.Role()
                    {
                        RoleId = roleName.RoleId,
                        RoleName = roleName.RoleName
                    };
                    tmpRoles.Add(x);
                }
                var userDepartments = _context.UserDepartments.Where(d => d.UserId == user.UserID).ToList();
                List<Abstraction.Department.Department> tmpDepartments = new List<Abstraction.Department.Department>();
                foreach (var department in userDepartments)
                {
                    var dep = _context.Departments.FirstOrDefault(r => r.DepartmentId == department.DepartmentId);
                    Abstraction.Department.Department dps = new Abstraction.Department.Department()
                    {
                        DepartmentId = dep.DepartmentId,
                        DepartmentName = dep.DepartmentName
                    };
                    tmpDepartments.Add(dps);
                }

                // ChildAssociationCount is the number of DepartmentDirectorMappings rows for the
                // user, e.g. three mapped departments give 3; DeleteUsers and EditUser clear these
                // rows when the role in directorRole goes away.
                Abstraction.UserManagement.User u = new Abstraction.UserManagement.User()
                {
                    UserID = user.UserID,
                    UserName = user.UserName,
                    Password = user.Password!=null?Decrypt(user.Password, true):null,
                    FirstName= user.FirstName,
                    LastName= user.LastName,
                    Email= user.Email,
                    IsAuthenticated = user.IsAuthenticated,
                    IsActive= user.IsActive,
                    LastLoginDate = user.LastLoginDate,
                    CreateDate = user.CreateDate,
                    ChildAssociationCount = _context.DepartmentDirectorMappings.Where(x => x.UserId == user.UserID).Count(),
                    RoleTypes = tmpRoles,
                    UserDepartments = tmpDepartments,
                    IsHRDistributionGroup = user.IsHRDistributionGroup,
                    IsSchedulerDistributionGroup = user.IsSchedulerDistributionGroup
                };

                lstRepositoryUsers.Add(u);
            }

            return lstRepositoryUsers;
        }
        /// <summary>
        /// Checks, in order: an active user with this name exists, at least one of its roles is
        /// active, then the password by directory or by stored value; each failure throws
        /// KeyNotFoundException with its own message.
        /// </summary>
        public IUser Login(IUser _user)
        {
            // Only the input is trimmed; the stored name is only lower-cased, so a stored "admin "
            // does not match an input "admin".
            var localUser = _context.Users.FirstOrDefault(u => u.UserName.ToLower() == _user.UserName.ToLower().Trim() && u.IsActive == true);
            if (localUser != null)
            {
                var list = _context.UserRoles.Where(r => r.UserId == localUser.UserID).ToList();
                // The join keeps only UserRole rows whose RoleId exists in Roles; one active role
                // among several is enough to continue.
                var roleActivation = list.Join(_context.Roles, u => u.RoleId, r => r.RoleId, (u, r) => r).Any(x => x.IsActive == true);
                if (roleActivation ==true)
                {
                    // IsAuthenticated selects the directory check; otherwise the stored encrypted
                    // password is used.
                    if (localUser.IsAuthenticated == true)
                    {
                        if (!CheckADAuthentication(localUser.UserName, _user.Password))
                        {
                            throw new KeyNotFoundException("Invalid Password.");
                        }
                    }
                    else
                    {
                        // Exact, case-sensitive comparison of the decrypted stored password with
                        // the input.
                        if (Decrypt(localUser.Password, true) != _user.Password)
                        {
                            throw new KeyNotFoundException("Invalid Password.");
                        }
                    }
                    //Create Token
                    if (localUser.UserName != null)
                    {
                        // The token is built from the user name with a lifetime argument of 540;
                        // the returned object carries no password, roles or departments.
                        var returnUser = new Abstraction.UserManagement.User()
                        {
                            UserID = localUser.UserID,
                            FirstName = localUser.FirstName,
                            LastName = localUser.LastName,
                            UserName = localUser.UserName,
                            IsActive = localUser.IsActive,
                            Token = Jwt.JwtManager.GenerateToken(localUser.UserName,540) // 9 hrs = 540 minutes
                        };
                        // LastLoginDate is stamped and saved only after every check passed and the
                        // token was built.
                        var usr = _context.Users.Find(localUser.UserID);
                        usr.LastLoginDate = DateTime.Now;
                        _context.SaveChanges();
                        return returnUser;
                    }
                    else
                    {
                        throw new KeyNotFoundException("Invalid User.");
                    }       
                }
                else
                {
                    throw new KeyNotFoundException("User Role is Inactive.");
                }
            }
            else
            {
                // Reached for an unknown name or for a user whose IsActive is not true.
                throw new KeyNotFoundException("Username/Password you entered is not valid.");
            }
        }

        /// <summary>
        /// Adds a role after the same trimmed, case-insensitive duplicate check that AddUser uses
        /// for user names.
        /// </summary>
        public IRole AddRole(Abstraction.UserManagement.Role role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role", "role should not be null.");
            }
            //if role is already exist in a system
            var querable = _context.Roles;
            if (querable.Count(x => x.RoleName.ToLower().Trim() == role.RoleName.ToLower().Trim()) > 0)
            {
                throw new ArgumentException(role.RoleName + " : RoleName already exist in a system.");
            }
            using (var context = new TransactionScope(TransactionScopeOption.Required))
            {
                // CreatedOn is always the current time, while UpdatedOn is taken from the input as
                // given.
                var rol = new Role()
                {
                    RoleName = role.RoleName,
                    IsActive = role.IsActive,
                    CreatedOn = DateTime.Now,
                    UpdatedOn = role.UpdatedOn
                };
                var roleMaster = _context.Roles.Add(rol);
                //You will have to call SaveChange everytime even if you are saving master-details scenario.
                // Start You will get your primary key id (auto-generated) in master entity after Save Change.
                _context.SaveChanges();              
                context.Complete();
                // The generated RoleId stays on roleMaster; the caller's role object is returned
                // without it.
                return role;
            }
        }
        /// <summary>
        /// Updates name and active flag of an existing role; an unknown RoleId changes nothing,
        /// still calls SaveChanges and returns the input without throwing.
        /// </summary>
        public IRole EditRole(Abstraction.UserManagement.Role role)
        {
            if (role == null)
            {
                throw new KeyNotFoundException("Role object should not be null.");
            }

            var rol = _context.Roles.FirstOrDefault(x => x.RoleId == role.RoleId);

            using (var context = new TransactionScope(TransactionScopeOption.Required))
            {
                if (rol != null)
                {
                    rol.RoleName = role.RoleName;
                    rol.IsActive = role.IsActive;
                    // UpdatedOn is set to the current time whatever the input holds; CreatedOn is
                    // left as stored.
                    rol.UpdatedOn = DateTime.Now;
                }

                _context.SaveChanges();
                context.Complete();

                return role;
            }
        }
        /// <summary>
        /// Non-positive id gives KeyNotFoundException, a missing role gives NullReferenceException;
        /// otherwise all stored fields are copied.
        /// </summary>
        public IRole GetRoleById(Int32 id)
        {
            if (id <= 0)
            {
                throw new KeyNotFoundException("RoleId should not be less than equal to 0.");
            }
            var userRole = _context.Roles.FirstOrDefault(u => u.RoleId == id);
            if (userRole == null)
            {
                throw new NullReferenceException("No such roleid found in a system");
            }

            Abstraction.UserManagement.Role r = new Abstraction.UserManagement.Role()
            {
                RoleId= userRole.RoleId,
                RoleName= userRole.RoleName,
                IsActive= userRole.IsActive,
                CreatedOn= userRole.CreatedOn,
                UpdatedOn= userRole.UpdatedOn
            };

            return r;
        }
        /// <summary>
        /// Returns all rights in RightId order; the query already orders them and the in-memory
        /// sort keeps that order. An empty table throws NullReferenceException.
        /// </summary>
        public List<IRightsMaster> GetRights()
        {
            List<RightsMaster> lstRepositoryRights = _context.RightsMasters.OrderBy(items => items.RightId).ToList();
            List<IRightsMaster> rights = new List<IRightsMaster>();
            if (lstRepositoryRights == null || lstRepositoryRights.Count <= 0)
            {
                throw new NullReferenceException("lstRepositoryRights");
            }
            foreach (var items in lstRepositoryRights)
            {
                var r = new Abstraction.UserManagement.RightsMaster()
                {
                    RightId = items.RightId,
                    RightName = items.RightName
                };
                rights.Add(r);
            }

            var SortedRights = rights.OrderBy(items => items.RightId).ToList();

            return SortedRights;
        }
        /// <summary>
        /// Returns the RoleWiseRight rows of one role in RightId order.
        /// </summary>
        public List<IRoleWiseRight> GetRolewiseRights(Int32 id)
        {
            if (id <= 0)
            {
                throw new KeyNotFoundException("RoleId should not be less than equal to 0.");
            }
            List<RoleWiseRight> lstRepositoryRoleWiseRights = _context.RoleWiseRights.Where(u => u.RoleId == id).OrderBy(items => items.RightId).ToList();
            // ToList yields an empty list rather than null, so a role with no rows returns an
            // empty list.
            if (lstRepositoryRoleWiseRights == null)
            {
                throw new NullReferenceException("No such roleid found in a system");
            }

            List<IRoleWiseRight> RoleWiseRights = new List<IRoleWiseRight>();
            foreach (var item in lstRepositoryRoleWiseRights)
            {
                IRoleWiseRight r = new Abstraction.UserManagement.RoleWiseRight()
                {
                    ID = item.ID,
                    RoleId = item.RoleId,
                    RightId = item.RightId,
                };
                RoleWiseRights.Add(r);
            }

            return RoleWiseRights.OrderBy(items => items.RightId).ToList();
        }
        /// <summary>
        /// A non-positive userId throws KeyNotFoundException and an unknown one
        /// NullReferenceException before any role lookup.
        /// </summary>
        public UserRoleRights GetUserRoleRightsPermissions(Int32 userId)
        {
            if (userId <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }
            var user = _context.Users.FirstOrDefault(u => u.UserID == userId);
            if (user == null)
            {
                throw new NullReferenceException("No such userid found in a system");
            }

            var userRoleRights = new UserRoleRights()
            {
                UserID = user.UserID,
                UserName = user.UserName,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Email = user.Email,
                IsActive = user.IsActive
            };
            // One object holds one role and one right: the role is the user's first by RoleId,
            // RightName lists all of that role's rights in RightId order, and RightId is set only
            // when the role has exactly one right. A user with no role gets the user fields alone.
            var role = _context.UserRoles.Where(r => r.UserId == userId).OrderBy(r => r.RoleId).Select(r => r.Role).FirstOrDefault();
            if (role != null)
            {
                var rights = _context.RoleWiseRights.Where(r => r.RoleId == role.RoleId).OrderBy(r => r.RightId).Select(r => r.RightsMaster).ToList();
                userRoleRights.RoleId = role.RoleId;
                userRoleRights.RoleName = role.RoleName;
                userRoleRights.RoleIsActive = role.IsActive;
                userRoleRights.RightId = rights.Count == 1 ? rights[0].RightId : 0;
                // Example: a role whose rights have RightIds 2, 5 and 7 named A, B and C gives
                // RightName "A, B, C" and RightId 0; a role with no rights gives an empty
                // RightName and RightId 0.
                userRoleRights.RightName = string.Join(", ", rights.Select(r => r.RightName));
            }
            return userRoleRights;
        }
        /// <summary>
        /// Delegates the update to the UpdateRoleWiseRights stored procedure; ExecuteSqlCommand
        /// binds {0} and {1} as parameters, and rightIds is passed exactly as received.
        /// </summary>
        public Boolean UpdateRoleWiseRightsAssociation(string rightIds, Int32 id)
        {
            bool b = false;
            if (id <= 0)
            {
                throw new KeyNotFoundException("RoleId should not be less than equal to 0.");
            }

            try
            {
                _context.Database.ExecuteSqlCommand("exec UpdateRoleWiseRights {0}, {1}", id, rightIds);
                b = true;
            }
            catch (Exception e)
            {
                // Any failure is written to the console and rethrown, so the method returns true
                // or throws.
                Console.WriteLine(e);
                b = false;
                throw;
            }

            return b;
        }

        /// <summary>
        /// 3DES encryption with a key derived from the SecurityKey app setting, returned as Base64;
        /// every call in this class passes useHashing true.
        /// </summary>
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
            System.Configuration.AppSettingsReader settingsReader =
                                                new AppSettingsReader();
            // Get the key from config file 
            string key = (string)settingsReader.GetValue("SecurityKey",
                                                         typeof(String));
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 =
                                        new MD5CryptoServiceProvider();
                // MD5 turns the key text into 16 bytes, which TripleDES accepts as a two-key key;
                // with useHashing false the raw UTF-8 key bytes are used and need to be 16 or 24
                // bytes long or assigning Key throws.
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            TripleDESCryptoServiceProvider tdes =
                                    new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            // ECB needs no IV, so Decrypt can use the key alone; PKCS7 pads to 8-byte blocks, e.g.
            // a 5-byte password becomes 8 bytes (12 Base64 chars) and an 8-byte one 16 bytes (24
            // chars).
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(
                                 toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        //Method for Decryption
        public static string Decrypt(string cipherString, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);
            System.Configuration.AppSettingsReader settingsReader = new AppSettingsReader();
            //Get your key from config file to open the lock! 
            string key = (string)settingsReader.GetValue("SecurityKey",
                                                         typeof(String));
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 =
                        new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
            {
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            }

            TripleDESCryptoServiceProvider tdes =
                               new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(
                                 toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            // The plaintext bytes are read back as UTF-8, matching how Encrypt took them.
            return UTF8Encoding.UTF8.GetString(resultArray);
        }


        /// <summary>
        /// Returns the normalized names of the user's rights that occur in allRights, across all
        /// roles the user holds.
        /// </summary>
        public List<string> CheckPermissions(string allRights, Int32 userId)
        {
            if (userId <= 0)
            {
                throw new KeyNotFoundException("User Id should not be less than equal to 0.");
            }
            if (string.IsNullOrEmpty(allRights))
            {
                throw new KeyNotFoundException("Rights should not be null.");
            }
            

            // Each right name is trimmed, stripped of spaces, CR and LF and lower-cased, then kept
            // if it is a substring of lower-cased allRights; e.g. "View Users" becomes "viewusers"
            // and matches "ViewUsers,EditRole". Substring matching lets a short name match inside
            // a longer one, and a right shared by two roles appears twice.
            var per = _context.UserRoles.Where(x=>x.UserId== userId).Join(_context.RoleWiseRights,
              r => r.RoleId,
              u => u.RoleId, (r, u) => u).Where(u => allRights.ToLower().Contains(u.RightsMaster.RightName.Trim().Replace(" ", "").Replace("\r", "").Replace("\n", "").ToLower())).Select(y => y.RightsMaster.RightName.Trim().Replace(" ", "").Replace("\r", "").Replace("\n", "").ToLower()).ToList();

            return per;
        }

        /// <summary>
        /// Queues a forgot-password mail for the named user; returns false when no active template
        /// exists and throws when the user is unknown.
        /// </summary>
        public bool SendMailOnForgotPassword(string username)
        {
            var status = false;
            // Unlike Login, both sides are trimmed and lower-cased and inactive users are also
            // found.
            var user = _context.Users.FirstOrDefault(u => u.UserName.ToLower().Trim().Equals(username.ToLower().Trim()));
            if (user == null)
            {
                throw new NullReferenceException("No such user exist in a system");
            }
            else
            {
                // The stored password is decrypted and handed to the template model, so this needs
                // a non-null stored password.
                var decryptedPassword = Decrypt(user.Password, true);

                // The template is looked up by the enum member's name, e.g. "ForgotPassword", and
                // must be active.
                string strForgotPassword = Enum.GetName(typeof(CommonEnums.EmailTemplates), CommonEnums.EmailTemplates.ForgotPassword).ToString();
                var template = _context.EmailTemplates.FirstOrDefault(t => t.TemplateName == strForgotPassword && t.IsActive == true);
                if (template != null)
                {
                    // Sender is the MailFrom app setting; the anonymous object supplies
                    // UserFullName, UserName and Password values to the template identified by
                    // EmailTemplateId.
                    EmailService.AddEmailQueue(user.Email.ToString(), ConfigurationManager.AppSettings["MailFrom"].ToString(), template
                    .EmailTemplateId, new
                    {
                        UserFullName = user.FirstName + " " + user.LastName,
                        UserName = user.UserName,
                        Password = decryptedPassword
                    }, null);

                    // True here means only that AddEmailQueue returned without throwing.
                    status = true;
                }
              
            }
            return status;
        }

        #endregion
    }
}
