/*
 * Reads and writes the link between employees and their badges, kept as EmployeeBadges rows keyed
 * by an employee's ADP file number and identified by a numeric BID. Listing, lookup and
 * verification methods query the shared HRMSEntities context and copy the results into
 * BadgeManager or Employee objects. Add, edit and delete change EmployeeBadges rows and save them
 * at once with SaveChanges. No method caches state between calls, so each one sees whatever the
 * context holds at that moment.
 */
using MelnoLio.Abstraction.BadgeManager;
using MelnoLio.Abstraction.Employee;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Each public method runs its own query and saves any changes before it returns, so callers
    /// need no separate commit step.
    /// </summary>
    public class BadgeManagerRepository : IBadgeManagerRepository
    {
        /// <summary>
        /// Context passed in by the caller and used by every method; this class never disposes it.
        /// </summary>
        private readonly HRMSEntities _context;

        /// <summary>
        /// Constructor for BadgeManagerRepository
        /// </summary>
        /// <param name="context"></param>
        public BadgeManagerRepository(HRMSEntities context)
        {
            _context = context;           
        }

        /// <summary>
        /// This method is used to get EmployeeBadges.
        /// </summary>
        /// <param name="departmentId">0. Id of department</param>
        /// <returns></returns>
        public IEnumerable<IBadgeManager> GetBadgeManagers(int departmentId)
        {
            #region For Management, Supervisor & Crew Leader

            // Declared dynamic so that both branches, which build different anonymous query
            // chains, can store their list in one variable; the loop below reads its fields by
            // runtime binding.
            dynamic _badgeManagerList = null;

            // Department 0 lists every active employee. A positive id lists only active employees
            // joined to that department through EmployeeDepartments.
            if (departmentId == 0) //For Management
            {
                // BadgeID and BID come from a correlated lookup of the first badge row with the
                // same ADP file number. Employees without a badge get null for both, and the int?
                // cast lets BID hold that null. The last sort maps a null BadgeID to an empty
                // string, so for badges null, "B2" and "A1" the order is unbadged first, then
                // "A1", then "B2".
                _badgeManagerList = _context.Employees.Where(e => e.IsActive == true)
                    .OrderBy(e => e.LastName)
                     .Select(e => new
                     {
                         BadgeID = _context.EmployeeBadges.FirstOrDefault(x => x.ADPFileNo == e.ADPFileNo).BadgeID,
                         FirstName = e.FirstName,
                         LastName = e.LastName,
                         ADPFileNumber = e.ADPFileNo,
                         BID = (int?)_context.EmployeeBadges.FirstOrDefault(x => x.ADPFileNo == e.ADPFileNo).BID

                     }).Distinct().OrderBy(t => t.BadgeID != null ? t.BadgeID : string.Empty).ToList();
            }
            else if (departmentId > 0) //For Supervisor & Crew Leader
            {
                // Same projection as the management branch, but the join on EmployeeID can yield
                // one row per department link. Distinct then collapses projected rows whose fields
                // are all equal.
                _badgeManagerList = _context.Employees.Join(_context.EmployeeDepartments, e => e.EmployeeID, d => d.EmployeeID,
                    (e, d) => new { e, d }).Where(h => h.e.IsActive == true && h.d.DepartmentID == departmentId)
                    .OrderBy(e => e.e.LastName)
                     .Select(e => new
                     {
                         BadgeID = _context.EmployeeBadges.FirstOrDefault(x => x.ADPFileNo == e.e.ADPFileNo).BadgeID,
                         FirstName = e.e.FirstName,
                         LastName = e.e.LastName,
                         ADPFileNumber = e.e.ADPFileNo,
                         BID = (int?)_context.EmployeeBadges.FirstOrDefault(x => x.ADPFileNo == e.e.ADPFileNo).BID
                     }).Distinct().OrderBy(t => t.BadgeID != null ? t.BadgeID : string.Empty).ToList();
            }
            #endregion

            // Copies each anonymous row into a BadgeManager so callers get the IBadgeManager
            // interface type, not anonymous types.
            var _badgeManagers = new List<IBadgeManager>();

            foreach (var badgemanager in _badgeManagerList)
            {
                var obj = new BadgeManager();
                obj.BadgeID = badgemanager.BadgeID;
                obj.FirstName = badgemanager.FirstName;
                obj.LastName = badgemanager.LastName;
                obj.ADPFileNumber = badgemanager.ADPFileNumber;
                obj.BID = badgemanager.BID;
                _badgeManagers.Add(obj);
            }
            return _badgeManagers;
        }

        /// <summary>
        /// This method is used to link badge of an employee to system.
        /// </summary>
        /// <param name="badgemanager"></param>
        /// <returns></returns>
        public IBadgeManager AddBadgeManager(BadgeManager badgemanager)
        {
            // A null argument stops the call before any query or save.
            if (badgemanager == null)
            {
                throw new ArgumentNullException("badgemanager", "Badge Manager should not be null.");
            }

            // Upsert keyed by ADP file number: an employee with a badge row has its BadgeID
            // replaced, otherwise a new row is added.
            var existBadge = _context.EmployeeBadges.Where(b => b.ADPFileNo == badgemanager.ADPFileNumber).FirstOrDefault();

            if (existBadge != null)
            {
                existBadge.BadgeID = badgemanager.BadgeID;
            }
            else
            {
                var empBadge = new EmployeeBadge();
                // ADPFileNumber is nullable here, so .Value throws InvalidOperationException when
                // it is null. Because of that, no row is added without an ADP file number.
                empBadge.ADPFileNo = badgemanager.ADPFileNumber.Value;
                empBadge.BadgeID = badgemanager.BadgeID;

                _context.EmployeeBadges.Add(empBadge);
            }
            // Sends the update or insert to the database. The new row's BID is not copied back, so
            // the object returned is the argument as passed.
            _context.SaveChanges();
            return badgemanager;
        }

        /// <summary>
        /// This method is used to get EmployeeBadgeDetails by badgemanagerId.
        /// </summary>
        /// <param name="id">ID. BID of Employeebadgemanager</param>
        /// <returns></returns>
        public IBadgeManager GetBadgeManagerById(int id)
        {
            // Rejects ids of zero or below with KeyNotFoundException, not an argument exception,
            // before any query runs.
            if (id <= 0)
            {
                throw new KeyNotFoundException("BadgeManagerId should not be less than equal to 0.");
            }
            // Looks the badge row up by its BID and throws if none matches, so a non-null result
            // is always returned.
            var employeeBadgeObj = _context.EmployeeBadges.Where(u => u.BID == id).FirstOrDefault();

            if (employeeBadgeObj == null)
            {
                throw new KeyNotFoundException("No such userid found in a system");
            }

            // Only BID, BadgeID and ADPFileNumber are filled; the name fields stay unset because
            // no Employees row is read here.
            var employeeBadge = new BadgeManager()
            {
                BID = employeeBadgeObj.BID,
                BadgeID = employeeBadgeObj.BadgeID,
                ADPFileNumber = employeeBadgeObj.ADPFileNo
            };

            return employeeBadge;
        }

        /// <summary>
        /// This method is used to edit Employee Badge details.
        /// </summary>
        /// <param name="badgemanager"></param>
        /// <returns></returns>
        public IBadgeManager EditBadgeManager(BadgeManager badgemanager)
        {
            if (badgemanager == null)
            {
                throw new KeyNotFoundException("BadgeId object should not be null.");
            }
            // Unlike AddBadgeManager, this matches on BID. When no row has that BID, it inserts a
            // new row keyed by ADPFileNumber, which throws if that number is null.
            var existBadge = _context.EmployeeBadges.Where(b => b.BID == badgemanager.BID).FirstOrDefault();

            if (existBadge != null)
            {
                existBadge.BadgeID = badgemanager.BadgeID;
            }
            else
            {
                var empBadge = new EmployeeBadge();
                empBadge.ADPFileNo = badgemanager.ADPFileNumber.Value;
                empBadge.BadgeID = badgemanager.BadgeID;

                _context.EmployeeBadges.Add(empBadge);
            }

            _context.SaveChanges();

            return badgemanager;
        }

        /// <summary>
        /// This method is used to delete Employee Badge from employee.
        /// </summary>
        /// <param name="badgemanagerId"></param>
        /// <returns></returns>
        public bool DeleteBadgeManager(int badgemanagerId)
        {
            bool flag = false;

            if (badgemanagerId <= 0)
            {
                throw new KeyNotFoundException("BadgeManagerId should not be less than equal to 0.");
            }

            // Compares the incoming id with the ADPFileNo column of EmployeeBadges. When nothing
            // matches, nothing is removed.
            var existBadge = _context.EmployeeBadges.Where(b => b.ADPFileNo == badgemanagerId).FirstOrDefault();

            if (existBadge != null)
            {
                _context.EmployeeBadges.Remove(existBadge);
                _context.SaveChanges();
            }
            _context.SaveChanges();
            // The result is true whenever the id passes the range check, whether or not a row was
            // removed.
            flag = true;

            return flag;
        }

        /// <summary>
        /// This method is used to bind employee dropdown.
        /// </summary>
        /// <returns></returns>
        public List<IBadgeManager> GetEmployees()
        {

            // Both sets stay as IQueryable, so the filter below is turned into a single database
            // query.
            var employee = _context.Employees;
            var empBadge = _context.EmployeeBadges;


            // Keeps active employees whose ADP file number appears in no badge row, so the
            // dropdown lists only employees who can still be given a badge.
            var employees = employee.Where(e => e.IsActive == true && !(from y in empBadge
                                                                        select y.ADPFileNo).Contains(e.ADPFileNo))
            .OrderBy(e => e.LastName)
            .Distinct()
            .ToList();

            var _employees = new List<IBadgeManager>();

            foreach (var emp in employees)
            {
                var obj = new BadgeManager();
                // EmployeeID is stored as a string on BadgeManager, so the numeric id is converted
                // here.
                obj.EmployeeID = emp.EmployeeID.ToString();
                obj.FirstName = emp.FirstName;
                obj.LastName = emp.LastName;
                obj.ADPFileNumber = emp.ADPFileNo;
                _employees.Add(obj);
            }
            return _employees;
        }

        /// <summary>
        /// This method is used to get employee details by badge id.
        /// </summary>
        /// <param name="badgeId"></param>
        /// <returns></returns>
        public IEmployee GetEmployeeByBadgeId(string badgeId)
        {
            // Resolves in two steps, badge id to ADP file number and then to employee. Each step
            // throws KeyNotFoundException when its row is missing.
            var employeeBadgeObj = _context.EmployeeBadges.Where(e => e.BadgeID == badgeId).FirstOrDefault();
            if (employeeBadgeObj == null)
            {
                throw new KeyNotFoundException("No employee exist for given badgeid");
            }

            var employee = _context.Employees.Where(e => e.ADPFileNo == employeeBadgeObj.ADPFileNo).FirstOrDefault();
            if (employee == null)
            {
                throw new KeyNotFoundException("No such employee exist for given badgeid");
            }

            // Copies every employee column into the abstraction's Employee type, including SSN and
            // date of birth, so callers get the full record and no entity object.
            var employeeData = new MelnoLio.Abstraction.Employee.Employee()
            {
                EmployeeID = employee.EmployeeID,
                FirstName = employee.FirstName,
                MiddleName = employee.MiddleName,
                LastName = employee.LastName,
                Address1 = employee.Address1,
                Address2 = employee.Address2,
                Address3 = employee.Address3,
                City = employee.City,
                State = employee.State,
                PostalCode = employee.PostalCode,
                Rating = employee.Rating,
                MaritalStatus = employee.MaritalStatus,
                Dependants = employee.Dependants,
                Phone = employee.Phone,
                SSN = employee.SSN,
                DOB = employee.DOB,
                DateOfHire = employee.DateOfHire,
                MaxHoursPerWeek = employee.MaxHoursPerWeek,
                Gender = employee.Gender,
                ADPFileNo = employee.ADPFileNo,
                ADPStatus = employee.ADPStatus,
                SeasonStartDate = employee.SeasonStartDate,
                SeasonEndDate = employee.SeasonEndDate,
                MugshotID = employee.MugshotID,
                ContactName = employee.ContactName,
                ContactPhone = employee.ContactPhone,
                CellPhone = employee.CellPhone,
                IsCollegeStudent = employee.IsCollegeStudent,
                AlternatePhone = employee.AlternatePhone,
                Contact2Name = employee.Contact2Name,
                Contact2Phone = employee.Contact2Phone,
                HomeDepartment = employee.HomeDepartment,
                CreatedOn = employee.CreatedOn,
                UpdatedOn = employee.UpdatedOn,
                IsActive = employee.IsActive
            };


            return employeeData;
        }


        /// <summary>
        /// This method is used to verify whether badge is already in use or not.
        /// </summary>
        /// <param name="badgeId"></param>
        /// <returns></returns>
        public bool VerifyBadge(string badgeId)
        {
            var flag = false;
            // Returns true when any badge row already holds this BadgeID, and false when none
            // does.
            var employeeBadge = _context.EmployeeBadges.Where(e => e.BadgeID == badgeId).FirstOrDefault();

            if (employeeBadge != null)
            {
                flag = true;
            }

            return flag;
        }
    }
}
