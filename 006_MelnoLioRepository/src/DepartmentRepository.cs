/*
 * Stores, reads and soft-deletes departments and their director mappings in the HRMSEntities
 * context, copying database entities into the abstraction-layer Department,
 * DepartmentDirectorMapping and User objects that callers receive. Writes that touch a department
 * together with its directors run inside a TransactionScope, so a failure before Complete leaves
 * neither change in place. Read methods skip departments whose IsActive is false and report them
 * as not found. A separate retry loop runs the ADP department sync service, and a stored-procedure
 * call reports when departments were last synced.
 */
namespace MelnoLio.Repository
{
    using MelnoLio.Abstraction.Department;
    using MelnoLio.Abstraction.UserManagement;
    using MelnoLio.Repository.ADPDepartmentService;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data.Entity.Core.Objects;
    using System.Linq;
    using System.Transactions;
    using MelnoLio.Abstraction.EmailService;

    /// <summary>
    /// DepartmentRepository class
    /// </summary>
    public class DepartmentRepository : IDepartmentRepository
    {
        /// <summary>
        /// One context shared by every method here; entities loaded in one call stay tracked by it
        /// for later calls.
        /// </summary>
        private readonly HRMSEntities _context;
        /// <summary>
        /// Used only to construct the ADP sync service in ADPService.
        /// </summary>
        private readonly IEmailService EmailService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DepartmentRepository"/> class.
        /// DepartmentRepository constructor..
        /// </summary>
        /// <param name="context">HRMSEntities context</param>
        /// <param name="emailService">Email Service</param>
        public DepartmentRepository(HRMSEntities context, IEmailService emailService)
        {
            this._context = context;
            this.EmailService = emailService;
        }

        /// <summary>
        /// Add new department..
        /// </summary>
        /// <param name="department">New department data</param>
        /// <returns>Added Department detail</returns>
        public IDepartment AddDepartment(IDepartment department)
        {
            if (department == null)
            {
                throw new ArgumentNullException("department", "Department should not be null.");
            }

            // The department row and its director rows commit together; if any SaveChanges throws,
            // the scope is disposed without Complete and nothing is kept.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required))
            {
                // CreatedOn, UpdatedOn and IsActive come from here, not from the caller, so a new
                // department always starts active whatever the input says.
                Department dep = new Department()
                {
                    ADPCode = department.ADPCode,
                    DepartmentName = department.DepartmentName,
                    ParentId = department.ParentId,
                    CreatedOn = DateTime.Now,
                    UpdatedOn = DateTime.Now,
                    IsActive = true,
                };

                Department addedDepartment = this._context.Departments.Add(dep);
                // Saving here gives the new row its generated DepartmentId, which the director
                // rows below need as their foreign key.
                this._context.SaveChanges();

                // Drops one entry for each UserId listed more than once. Sorting on
                // IsPrimaryDirector puts false before true. When a user appears as both a plain
                // and a primary director, the plain entry is removed and the primary one kept.
                // Example: user 7 as (false) and (true) leaves only user 7 (true). The caller's
                // Directors list is changed in place. Without a list, no director is mapped.
                var DirectorList = (department.Directors ?? new List<MelnoLio.Abstraction.Department.DepartmentDirectorMapping>())
                                      .OrderBy(x => x.IsPrimaryDirector)
                                      .GroupBy(x => x.UserId)
                                      .Where(y => y.Count() > 1)
                                      .Select(z => z.FirstOrDefault()).ToList();
                foreach (var director in DirectorList)
                { department.Directors.Remove(director); }
                // Each remaining director becomes one mapping row; a null Directors list adds
                // none.
                foreach (var directorDetail in department.Directors ?? new List<MelnoLio.Abstraction.Department.DepartmentDirectorMapping>())
                {
                    DepartmentDirectorMapping directors = new DepartmentDirectorMapping()
                    {
                        DepartmentId = addedDepartment.DepartmentId,
                        UserId = directorDetail.UserId,
                        IsPrimaryDirector = directorDetail.IsPrimaryDirector,
                    };
                    this._context.DepartmentDirectorMappings.Add(directors);
                    this._context.SaveChanges();
                }

                // The caller's own object is returned, carrying the new id and the reduced
                // Directors list, rather than a fresh copy read from the database.
                department.DepartmentId = addedDepartment.DepartmentId;
                transaction.Complete();
            }

            return department;
        }

        /// <summary>
        /// Execute ADP Service
        /// </summary>
        /// <returns>True, if execute successfully</returns>
        public bool ADPService()
        {
            bool result = false;

            bool shouldRegenerate;

            int iterations = 0;

            // The attempt count comes from the NumberOfSyncAttempts app setting. Example: with 3,
            // failures on attempts 1 and 2 retry, and a failure on attempt 3 rethrows.
            int totalIterations = Convert.ToInt32(ConfigurationManager.AppSettings.Get("NumberOfSyncAttempts").ToString());

            // Each pass builds a fresh ADPService. A successful pass sets result to true and
            // leaves shouldRegenerate false, so the loop stops after the first success.
            do
            {
                shouldRegenerate = false;

                iterations++;

                try
                {
                    ADPDepartmentService.ADPService adpService = new ADPDepartmentService.ADPService(EmailService);

                    adpService.ExecuteService();

                    result = true;
                }
                catch (Exception ex)
                {
                    shouldRegenerate = true;
                    // The exception escapes only on the last allowed attempt; earlier failures
                    // just mark the loop to run again. With a setting of 0 or less, one failed
                    // attempt ends the loop and the method returns false.
                    if (iterations == totalIterations)
                        throw ex;
                }
            }
            while (shouldRegenerate && iterations < totalIterations);

            return result;
        }

        /// <summary>
        /// Delete department..
        /// </summary>
        /// <param name="id">Department Id</param>
        /// <returns>True, if deleted successfully</returns>
        public bool DeleteDepartment(int id)
        {
            bool result = false;

            // Ids of zero or below are rejected before any database lookup.
            if (id <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            var department = this._context.Departments.Find(id);

            if (department == null)
            {
                throw new KeyNotFoundException();
            }
            else if (department.ParentId == null)
            {
                throw new Exception("Master department cannot be deleted, only sub-department can be deleted.");
            }

            // Deletion is soft: the row and its director mappings remain, but the read methods
            // here treat inactive departments as not found.
            department.IsActive = false;
            department.UpdatedOn = DateTime.Now;
            this._context.SaveChanges();

            // Reaching this line means the save succeeded; every failure above throws instead of
            // returning false.
            result = true;

            return result;
        }

        /// <summary>
        /// Get a department by ADPCode
        /// </summary>
        /// <param name="adpcode">Department adpcode</param>
        /// <returns>Department</returns>
        public IDepartment GetDepartmentByADPCode(string adpcode)
        {
            if (string.IsNullOrEmpty(adpcode))
            {
                throw new ArgumentNullException("adpcode", "ADPCode should not be null");
            }

            // Only the first row with this code is looked at, so an inactive match hides any later
            // active row with the same code.
            var department = this._context.Departments.FirstOrDefault(x => x.ADPCode == adpcode);

            if (department == null || department.IsActive == false)
            {
                throw new KeyNotFoundException();
            }

            // Directors are not filled here; only GetDepartmentById and GetDepartments return
            // director lists.
            MelnoLio.Abstraction.Department.Department dep = new MelnoLio.Abstraction.Department.Department()
            {
                DepartmentId = department.DepartmentId,
                ADPCode = department.ADPCode,
                DepartmentName = department.DepartmentName,
                ParentId = department.ParentId,
                CreatedOn = department.CreatedOn,
                UpdatedOn = department.UpdatedOn,
                IsActive = department.IsActive,
            };

            return dep;
        }

        /// <summary>
        /// Get a department by Id
        /// </summary>
        /// <param name="id">Department Id</param>
        /// <returns>Department</returns>
        public IDepartment GetDepartmentById(int id)
        {
            // Unlike the other lookups, an id of zero or below is not rejected first; Find just
            // returns null, which becomes KeyNotFoundException.
            var department = this._context.Departments.Find(id);
            if (department == null || department.IsActive == false)
            {
                throw new KeyNotFoundException();
            }
            
            MelnoLio.Abstraction.Department.Department dep = new MelnoLio.Abstraction.Department.Department();
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required))
            {
                // The mappings are read by querying the table on DepartmentId, not through the
                // entity's navigation property.
                var DepartmentDirectorMappingList = this._context.DepartmentDirectorMappings.Where(u => u.DepartmentId == id);
                List<MelnoLio.Abstraction.Department.DepartmentDirectorMapping> Directors = new List<MelnoLio.Abstraction.Department.DepartmentDirectorMapping>();
                // Each mapping row is copied into a new abstraction object, so the result holds no
                // reference to tracked entities.
                foreach (var DepartmentDirectorMapping in DepartmentDirectorMappingList)
                {
                    MelnoLio.Abstraction.Department.DepartmentDirectorMapping director = new MelnoLio.Abstraction.Department.DepartmentDirectorMapping()
                    {
                        DepartmentId = DepartmentDirectorMapping.DepartmentId,
                        UserId = DepartmentDirectorMapping.UserId,
                        IsPrimaryDirector = DepartmentDirectorMapping.IsPrimaryDirector
                    };
                    Directors.Add(director);
                }
                dep.DepartmentId = department.DepartmentId;
                dep.ADPCode = department.ADPCode;
                dep.DepartmentName = department.DepartmentName;
                dep.Directors = Directors;
                dep.ParentId = department.ParentId;
                dep.CreatedOn = department.CreatedOn;
                dep.UpdatedOn = department.UpdatedOn;
                dep.IsActive = department.IsActive;
                transaction.Complete();
            }
            return dep;
        }

        /// <summary>
        /// Get all departments
        /// </summary>
        /// <returns>Department list</returns>
        public List<IDepartment> GetDepartments()
        {
            // Inactive departments are left out of the list entirely.
            var departmentList = this._context.Departments.Where(x => x.IsActive == true).ToList();

            List<IDepartment> departments = new List<IDepartment>();

            foreach (var department in departmentList)
            {
                var directors = new List<MelnoLio.Abstraction.Department.DepartmentDirectorMapping>();

                // Directors come from the entity's DepartmentDirectorMappings navigation property,
                // read once for each department in the list.
                foreach (var director in department.DepartmentDirectorMappings)
                {
                    MelnoLio.Abstraction.Department.DepartmentDirectorMapping directorMapping = new MelnoLio.Abstraction.Department.DepartmentDirectorMapping()
                    {
                        DepartmentId = director.DepartmentId,
                        UserId = director.UserId,
                        IsPrimaryDirector = director.IsPrimaryDirector
                    };
                    directors.Add(directorMapping);
                }

                IDepartment dep = new MelnoLio.Abstraction.Department.Department()
                {
                    DepartmentId = department.DepartmentId,
                    DepartmentName = department.DepartmentName,
                    ADPCode = department.ADPCode,
                    CreatedOn = department.CreatedOn,
                    UpdatedOn = department.UpdatedOn,
                    IsActive = department.IsActive,
                    Directors = directors,
                    ParentId = department.ParentId,
                    ChildAssociationCount = this._context.ScheduleTemplates.Where(x => x.DepartmentId == department.DepartmentId && x.IsActive == true).Count()
                };
                departments.Add(dep);
            }

            return departments;
        }

        /// <summary>
        /// Update department..
        /// </summary>
        /// <param name="id">Department Id</param>
        /// <param name="department">Department detail to update</param>
        /// <returns>Updated Department detail</returns>
        public IDepartment UpdateDepartment(int id, IDepartment department)
        {
            // Both the id and the body are checked before the transaction opens, so bad input
            // touches nothing.
            if (id <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            if (department == null)
            {
                throw new ArgumentNullException("department", "Department should not be null.");
            }
            else if (department.Directors != null)
            {
                // Uses the same duplicate-removal rule as AddDepartment, but only when a Directors
                // list was supplied. The caller's list is changed before any database work starts.
                var DirectorList = department.Directors
                                      .OrderBy(x => x.IsPrimaryDirector)
                                      .GroupBy(x => x.UserId)
                                      .Where(y => y.Count() > 1)
                                      .Select(z => z.FirstOrDefault()).ToList();

                foreach (var director in DirectorList)
                { department.Directors.Remove(director); }
            }
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required))
            {
                // There is no IsActive check, so an inactive department can be updated and,
                // through the IsActive value below, made active again.
                var dep = this._context.Departments.Find(id);
                if (dep == null)
                {
                    throw new KeyNotFoundException();
                }
                    
                if (dep != null)
                {
                    dep.ADPCode = department.ADPCode;
                    dep.DepartmentName = department.DepartmentName;
                    // A ParentId of 0 is stored as null, making the department top-level. Example:
                    // ParentId 0 saves null; ParentId 5 saves 5.
                    dep.ParentId = (department.ParentId == 0) ? null : department.ParentId;
                    dep.UpdatedOn = DateTime.Now;
                    // IsActive is copied from the caller, so updating with false also deactivates
                    // the department.
                    dep.IsActive = department.IsActive;
                }
                    
                this._context.SaveChanges();
                // Every existing mapping for the department is removed whether or not a Directors
                // list was sent. A null list therefore leaves the department with no directors.
                var removeDepartmentDirectorMapping = this._context.DepartmentDirectorMappings.Where(x => x.DepartmentId == dep.DepartmentId);
                this._context.DepartmentDirectorMappings.RemoveRange(removeDepartmentDirectorMapping);

                // The removals and these additions are saved together by the SaveChanges below,
                // inside the same transaction.
                if (department.Directors != null)
                {
                    foreach (var directorDetail in department.Directors)
                    {
                        DepartmentDirectorMapping directors = new DepartmentDirectorMapping()
                        {
                            DepartmentId = dep.DepartmentId,
                            UserId = directorDetail.UserId,
                            IsPrimaryDirector = directorDetail.IsPrimaryDirector,
                        };
                        this._context.DepartmentDirectorMappings.Add(directors);
                    }
                }
                this._context.SaveChanges();
                transaction.Complete();
                // The caller's object is returned as it was passed in, with duplicates already
                // removed from Directors; its DepartmentId is not set from id here.
                return department;
            }
        }

        /// <summary>
        /// get LastListPulledDate from ADP.
        /// </summary>
        /// <returns>LastListPulledDate</returns>
        public DateTime? LastDepartmentSync()
        {
            DateTime? result;

            try
            {
                // The stored procedure writes its result into this output parameter, which is read
                // after the call.
                var outputParameter = new ObjectParameter("result", typeof(DateTime));

                this._context.LastDepartmentSyncDate(outputParameter);

                var output = (DateTime?)outputParameter.Value;
                // A null output from the procedure becomes DateTime.MinValue, so callers can tell
                // "no sync recorded" (MinValue) from a failed call (null).
                result = output.HasValue ? output.Value : DateTime.MinValue;
            }
            catch (Exception ex)
            {
                // Any failure yields null and is written to the console instead of being thrown.
                result = null;
                Console.WriteLine(ex);
            }

            return result;
        }

        /// <summary>
        /// Get a list of department by user's id
        /// </summary>
        /// <param name="userId">user id</param>
        /// <returns>List of departments</returns>
        public List<IDepartment> GetDepartmentByUserId(int userId)
        {
            // The user must exist, or the method throws instead of returning an empty list.
            if (userId <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }

            var user = this._context.Users.FirstOrDefault(x => x.UserID == userId);

            if (user == null)
            {
                throw new KeyNotFoundException("No such user exist in a system.");
            }
            // Departments the user belongs to through UserDepartments, active ones only.
            var departments = this._context.UserDepartments.Where(x => x.UserId == userId && x.Department.IsActive == true).Select(y => y.Department).ToList();

            // Departments where the user is mapped as a director, active ones only.
            var directordepartments = this._context.DepartmentDirectorMappings.Where(x => x.UserId == userId && x.Department.IsActive == true).Select(y => y.Department).ToList();

            // Both lists are already in memory, so this Union runs in LINQ to Objects. A
            // department in both lists appears once when both lists hold the same tracked entity
            // object for it.
            var finaldepartments = departments.Union(directordepartments);

            List<IDepartment> result = new List<IDepartment>();

            foreach (var department in finaldepartments)
            {
                // As in GetDepartmentByADPCode, the copies carry no Directors.
                IDepartment dep = new MelnoLio.Abstraction.Department.Department()
                {
                    DepartmentId = department.DepartmentId,
                    ADPCode = department.ADPCode,
                    DepartmentName = department.DepartmentName,
                    ParentId = department.ParentId,
                    CreatedOn = department.CreatedOn,
                    UpdatedOn = department.UpdatedOn,
                    IsActive = department.IsActive,
                };

                result.Add(dep);
            }

            return result;
        }

        /// <summary>
        /// Get all active directors list
        /// </summary>
        /// <returns>List of Users</returns>
        public List<IUser> GetDirectors()
        {
            // Directors are the users holding the Approver role; no separate director role is
            // consulted.
            int approvarRole = (int)HKUserRoles.Approver;

            // Inner join, so only users with at least one UserRoles row for that role are
            // returned, and only if the user is active.
            var query = from u in this._context.Users
                        join r in this._context.UserRoles on u.UserID equals r.UserId
                        where r.RoleId == approvarRole && u.IsActive == true
                        select u;
            List<IUser> directorList = new List<IUser>();
            foreach (var user in query)
            {
                // Only the id and names are copied; other user fields stay unset in the returned
                // objects.
                MelnoLio.Abstraction.UserManagement.User usr = new MelnoLio.Abstraction.UserManagement.User()
                {
                    UserID = user.UserID,
                    FirstName = user.FirstName,
                    LastName = user.LastName
                };
                directorList.Add(usr);
            }

            return directorList;
        }
    }
}
