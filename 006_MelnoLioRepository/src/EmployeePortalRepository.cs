/*
 * Authenticates a portal login, first as an employee and then as an ordinary system user. The
 * username is read as a first initial followed by a last name. The password is compared with a
 * fixed slice of the employee's SSN. An active match gets a JWT. If no employee matches, the user
 * repository's login is tried and its permissions for one module are attached.
 */
using MelnoLio.Abstraction.EmployeePortal;
using MelnoLio.Abstraction.UserManagement;
using MelnoLio.Repository.Jwt;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelnoLio.Repository
{
    public class EmployeePortalRepository : IEmployeePortalRepository
    {
        private readonly HRMSEntities _context;
        private readonly IUserRepository _userRepository;

        public EmployeePortalRepository(HRMSEntities context, IUserRepository userRepository)
        {
            _context = context;
            _userRepository = userRepository;
        }

        public IUser LoginEmployee(IUser _user)
        {
            // Matching ignores case and surrounding spaces. For "JSmith", the first name must
            // start with "j" and the last name must equal "smith".
            var empData = _context.Employees.Where(y => y.FirstName.ToLower().Substring(0, 1) == _user.UserName.ToLower().Trim().Substring(0, 1) && y.LastName.ToLower() == _user.UserName.ToLower().Trim().Substring(1, _user.UserName.ToLower().Trim().Length));

            if (empData != null)
            {
                // The password is compared with the part of SSN that starts at index 5.
                Employee employeesData = empData.FirstOrDefault(x => x.SSN.Substring(5, 8) == _user.Password.Trim());
                if (employeesData != null)
                {
                    // Only ADPStatus "A" may log in. A matching employee with any other status is
                    // rejected outright and does not fall back to the user login.
                    if (employeesData.ADPStatus == "A")
                    {
                        return new Abstraction.UserManagement.User()
                        {
                            UserID = employeesData.EmployeeID,
                            FirstName = employeesData.FirstName,
                            LastName = employeesData.LastName,
                            UserName = _user.UserName,
                            IsActive = true,
                            Token = JwtManager.GenerateToken(_user.UserName, 540)
                        };
                    }
                    else
                    {
                        throw new KeyNotFoundException("Employee is Inactive.");
                    }
                }
                else
                {
                    try
                    {
                        // Any failure in the user login or the permission lookup is reported as
                        // the same invalid-credentials KeyNotFoundException.
                        var oUserLogin = _userRepository.Login(_user);
                        var astrModule = "CandidateReleaseFormList";
                        var unit = _userRepository.CheckPermissions(astrModule, oUserLogin.UserID);
                        oUserLogin.Rights = unit;
                        return oUserLogin;
                    }
                    catch (Exception)
                    {
                        throw new KeyNotFoundException("Invalid Username/Password.");
                    }
                }
            }
            else
            {
                throw new KeyNotFoundException("Invalid Username/Password.");
            }
        }
    }
}
