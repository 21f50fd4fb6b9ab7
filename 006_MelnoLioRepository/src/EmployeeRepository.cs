/*
 * Reads and writes employee data in the HR database through a caller-supplied HRMSEntities
 * context, and converts entity rows into the Abstraction.Employee types. The list readers preload
 * ProcessDocs and EmployeeFiles (plus Seasons and Wages for the by-department list) into
 * ConcurrentBags. They then fill in default rating, weekly hours and season dates on the tracked
 * entities inside a Parallel.ForEach before mapping them. Because those defaults are written onto
 * tracked entities, any later SaveChanges on the same context saves them too.
 * FilterUnavailableEmployees builds on GetEmployeesByDepartment, then removes people for
 * vacations, blackouts and minor labor-law limits, using ScheduleProposalRepository on the same
 * context. EmployeePullService triggers the ADP import with a configurable number of attempts.
 */
using MelnoLio.Abstraction.Employee;
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Repository.Common;
using MelnoLio.Repository.ADPEmployeeService;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Contains all employee data access code.
    /// </summary>
    /// <seealso cref="MelnoLio.Abstraction.Employee.IEmployeeRepository" />
    public class EmployeeRepository : IEmployeeRepository
    {
        /// <summary>
        /// The context
        /// </summary>
        private readonly HRMSEntities _context;
        /// <summary>
        /// The email service
        /// </summary>
        private readonly IEmailService EmailService;
        /// <summary>
        /// Gets the log.
        /// </summary>
        /// <value>
        /// The log.
        /// </value>
        protected NLog.Logger Log { get; private set; }

        /// <summary>
        /// The object for common methods
        /// </summary>
        private CommonMethods objCommon = new CommonMethods();

        /// <summary>
        /// Constructor for EmployeeRepository.
        /// </summary>
        /// <param name="context">HRMSDB context object.</param>
        public EmployeeRepository(HRMSEntities context, IEmailService emailService)
        {
            // The context is received, not created, so its lifetime and disposal belong to the
            // caller, and every method of this instance shares its change tracker.
            _context = context;
            EmailService = emailService;
            // The logger is named after the runtime type, so a subclass logs under its own name
            // rather than this class's name.
            Log = NLog.LogManager.GetLogger(GetType().FullName);
        }

        /// <summary>
        /// Will fetch employee records from ADP and will be saved in HRMS DB.
        /// </summary>
        public bool EmployeePullService()
        {
            // isSuccess becomes true only when one ExecuteService call finishes without throwing;
            // the loop stops right after such a success because retry stays false.
            var isSuccess = false;
            bool retry;
            int currentIterationCount = 0;
            // A missing NumberOfSyncAttempts key makes ToString throw NullReferenceException, and
            // a non-numeric value makes Convert.ToInt32 throw FormatException, both before any
            // attempt is made.
            int maxRetry = Convert.ToInt32(ConfigurationManager.AppSettings["NumberOfSyncAttempts"].ToString());
            // Worked trace with maxRetry 3: attempts 1 and 2 fail, so retry is true and the count
            // is below 3, and the loop continues. Attempt 3 fails with count equal to 3, so the
            // exception propagates. With maxRetry 0 or less, the first failure leaves count 1,
            // which never equals maxRetry, and the loop ends with false returned.
            do
            {
                // retry is reset at the top of every pass, so only a failure in this pass can
                // cause another iteration.
                retry = false;
                currentIterationCount += 1;
                try
                {
                    // Calling  ADPEmployee service class object to pull the record from ADP.
                    AdpEmployeeService adpEmployeeServiceObj = new AdpEmployeeService(EmailService);
                    // A fresh AdpEmployeeService is built on every attempt, so nothing from a
                    // failed attempt's service object carries into the next one.
                    adpEmployeeServiceObj.ExecuteService();
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    retry = true;
                    // The equality check ties the rethrow to the final allowed attempt; earlier
                    // failures are swallowed and lead to another pass.
                    if (currentIterationCount == maxRetry)
                        throw ex;
                }
            } while ((retry && currentIterationCount < maxRetry));
            return isSuccess;
        }

        /// <summary>
        /// Gets list of employees.
        /// </summary>
        /// <param name="isActive">if set to <c>true</c> [is active].</param>
        /// <returns></returns>
        public List<IEmployee> GetEmployees(bool isActive)
        {
            // isActive true keeps only active rows, while false returns every employee, active and
            // inactive alike; it is not a filter for inactive rows.
            var lstEmploye = isActive ? new ConcurrentBag<Employee>(_context.Employees.Where(x => x.IsActive == isActive)) : new ConcurrentBag<Employee>(_context.Employees.ToList());
            ConcurrentBag<IEmployee> lstAbstractEmployee = new ConcurrentBag<IEmployee>();
            // ProcessDocs and EmployeeFiles are read in full once and handed to the per-employee
            // check, so the parallel loop works on these in-memory bags rather than issuing its
            // own queries per employee.
            ConcurrentBag<ProcessDoc> lstProcessDocs = new ConcurrentBag<ProcessDoc>(_context.ProcessDocs);
            ConcurrentBag<EmployeeFile> lstEmpFiles = new ConcurrentBag<EmployeeFile>(_context.EmployeeFiles);
            // Parallel.ForEach runs the body on several threads, so the result order is
            // unspecified and differs between calls; callers that need an order must sort.
            Parallel.ForEach(lstEmploye, employee =>
            {
                // The overload given the preloaded bags is used here; the single-employee path
                // calls a different overload that takes only the entity.
                var isEmpFileComplete = objCommon.CheckEmployeeFilesProcessed(employee, lstProcessDocs, lstEmpFiles);
                // A null or empty Rating is replaced by the new-hire default on the entity itself,
                // not only on the returned object.
                if (employee.Rating == null || employee.Rating == "")
                    employee.Rating = DefaultFieldValues.NewHireRating;
                if (!employee.MaxHoursPerWeek.HasValue)
                {
                    string _maxWorkingHours;
                    // IsCollegeStudent is nullable; only an explicit true picks the ambassador
                    // limit, and null or false picks the general limit.
                    if (employee.IsCollegeStudent != null && employee.IsCollegeStudent == true)
                    {
                        _maxWorkingHours = DefaultFieldValues.MaxWorkingHoursForAmbassador;
                    }
                    else
                    {
                        _maxWorkingHours = DefaultFieldValues.MaxWorkingHours;
                    }
                    // When the chosen default string is null or empty, MaxHoursPerWeek stays null;
                    // a non-numeric default makes Convert.ToInt32 throw FormatException inside the
                    // parallel loop.
                    employee.MaxHoursPerWeek = _maxWorkingHours != null && _maxWorkingHours != "" ? Convert.ToInt32(_maxWorkingHours) : employee.MaxHoursPerWeek;
                }
                if (!employee.SeasonEndDate.HasValue)
                {
                    string _seasonEndDate = DefaultFieldValues.SeasonEndDate;
                    // Convert.ToDateTime parses the configured default with the current culture,
                    // so the same text can give different dates under different culture settings.
                    employee.SeasonEndDate = _seasonEndDate != null && _seasonEndDate != "" ? Convert.ToDateTime(_seasonEndDate) : employee.SeasonEndDate;
                }
                if (!employee.SeasonStartDate.HasValue)
                {
                    string _seasonStartDate = DefaultFieldValues.SeasonStartDate;
                    // As with the end date, an empty default leaves SeasonStartDate null and the
                    // returned object carries null.
                    employee.SeasonStartDate = _seasonStartDate != null && _seasonStartDate != "" ? Convert.ToDateTime(_seasonStartDate) : employee.SeasonStartDate;
                }
                // The mapped object carries IsEmpFileComplete but no BaseRate, which only
                // GetEmployeeById and GetEmployeesByDepartment compute. A null ADPFileNo becomes 0
                // through Convert.ToInt32.
                var item = new Abstraction.Employee.Employee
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
                    ADPFileNo = Convert.ToInt32(employee.ADPFileNo),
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
                    IsActive = employee.IsActive,
                    IsEmpFileComplete = isEmpFileComplete
                };
                // ConcurrentBag.Add is thread-safe, which is why a bag rather than a List collects
                // results from the parallel body.
                lstAbstractEmployee.Add(item);
            });
            // Copying the bag into a List gives the caller an ordinary list, whose order still
            // depends on thread scheduling.
            return lstAbstractEmployee.ToList();
        }


        /// <summary>
        /// Gets the employees directoruser.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="isActive">if set to <c>true</c> [is active].</param>
        /// <returns></returns>
        public List<IEmployee> GetEmployeesDirectoruser(int userId,bool isActive)
        {
            // These are the departments granted to the user directly through UserDepartments.
            var usrwiseaccessdept = _context.UserDepartments.Where(x => x.UserId == userId).Select(x => x.DepartmentId).ToList();
            // These are the departments the user directs through DepartmentDirectorMappings.
            var directordept = _context.DepartmentDirectorMappings.Where(x => x.UserId == userId).Select(x => x.DepartmentId).ToList();
            // Union merges both sets and drops duplicates, so a department the user both accesses
            // and directs appears once.
            var lstRepositoryDepts = usrwiseaccessdept.Union(directordept).ToList();
            // Only EmployeeDepartments mappings are used here; an employee linked to one of these
            // departments only through HomeDepartment is not found, unlike in
            // GetEmployeesByDepartment.
            var lstEmpDept = _context.EmployeeDepartments.Where(x => lstRepositoryDepts.Contains(x.DepartmentID)).ToList();
            // Distinct keeps an employee mapped to several of the user's departments from
            // appearing more than once.
            var lstempid = lstEmpDept.Select(ed => ed.EmployeeID).Distinct().ToList();
            // Here isActive is matched exactly, so false returns only inactive employees;
            // GetEmployees treats false as no filter. Contains on the in-memory list becomes an IN
            // list in the SQL query.
            var lstEmployee = new ConcurrentBag<Employee>(_context.Employees.Where(x => lstempid.Contains(x.EmployeeID) && x.IsActive == isActive));
            ConcurrentBag<IEmployee> lstAbstractEmployee = new ConcurrentBag<IEmployee>();
            // Both tables are loaded whole even though only these employees are processed.
            ConcurrentBag<ProcessDoc> lstProcessDocs = new ConcurrentBag<ProcessDoc>(_context.ProcessDocs);
            ConcurrentBag<EmployeeFile> lstEmpFiles = new ConcurrentBag<EmployeeFile>(_context.EmployeeFiles);
            // The body matches GetEmployees: defaults are written onto the tracked entities and
            // results are collected in unspecified order.
            Parallel.ForEach(lstEmployee, employee =>
            {
                // The file-complete flag comes from the preloaded bags, as in GetEmployees.
                var isEmpFileComplete = objCommon.CheckEmployeeFilesProcessed(employee, lstProcessDocs, lstEmpFiles);
                // Empty or null rating gets the new-hire default.
                if (employee.Rating == null || employee.Rating == "")
                    employee.Rating = DefaultFieldValues.NewHireRating;
                // Only a missing weekly limit is defaulted; an explicit value, including 0, is
                // kept.
                if (!employee.MaxHoursPerWeek.HasValue)
                {
                    string _maxWorkingHours;
                    // Only an explicit true counts as a college student here.
                    if (employee.IsCollegeStudent != null && employee.IsCollegeStudent == true)
                    {
                        _maxWorkingHours = DefaultFieldValues.MaxWorkingHoursForAmbassador;
                    }
                    else
                    {
                        _maxWorkingHours = DefaultFieldValues.MaxWorkingHours;
                    }
                    // An empty default leaves MaxHoursPerWeek null.
                    employee.MaxHoursPerWeek = _maxWorkingHours != null && _maxWorkingHours != "" ? Convert.ToInt32(_maxWorkingHours) : employee.MaxHoursPerWeek;
                }
                if (!employee.SeasonEndDate.HasValue)
                {
                    string _seasonEndDate = DefaultFieldValues.SeasonEndDate;
                    // Season dates are parsed with the current culture.
                    employee.SeasonEndDate = _seasonEndDate != null && _seasonEndDate != "" ? Convert.ToDateTime(_seasonEndDate) : employee.SeasonEndDate;
                }
                if (!employee.SeasonStartDate.HasValue)
                {
                    string _seasonStartDate = DefaultFieldValues.SeasonStartDate;
                    // An empty default leaves SeasonStartDate null.
                    employee.SeasonStartDate = _seasonStartDate != null && _seasonStartDate != "" ? Convert.ToDateTime(_seasonStartDate) : employee.SeasonStartDate;
                }
                // No BaseRate is set on this path.
                var item = new Abstraction.Employee.Employee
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
                    ADPFileNo = Convert.ToInt32(employee.ADPFileNo),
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
                    IsActive = employee.IsActive,
                    IsEmpFileComplete = isEmpFileComplete
                };
                // The thread-safe bag collects results from concurrent iterations.
                lstAbstractEmployee.Add(item);
            });
            // The list order depends on thread scheduling.
            return lstAbstractEmployee.ToList();
        }

        /// <summary>
        /// Gets the last employee sync date.
        /// </summary>
        /// <returns></returns>
        public DateTime? LastEmployeeSync()
        {
            try
            {
                // The output parameter is declared as DateTime so the function import can fill it
                // with the sync date.
                var resultValue = new ObjectParameter("result", typeof(DateTime));
                // The function import runs the database routine and writes its result into
                // resultValue.
                _context.LastEmployeeSyncDate(resultValue);
                var outputResult = (DateTime?)resultValue.Value;
                // A null result turns into DateTime.MinValue, so callers see three outcomes: a
                // real date, MinValue when none is stored, or null only when an exception
                // occurred.
                return outputResult.HasValue ? outputResult.Value : DateTime.MinValue;
            }
            catch (Exception ex)
            {
                // The exception goes to the console rather than to Log, and the method returns
                // null instead of throwing.
                Console.WriteLine(ex);
                return null;
            }
        }


        /// <summary>
        /// Gets employee detail for given employee id.
        /// </summary>
        /// <param name="id">Unique id associated to employee.</param>
        /// <returns>Instance of Employee.</returns>
        public IEmployee GetEmployeeById(int id)
        {
            // Non-positive ids raise KeyNotFoundException, the same exception type used for an id
            // with no row, so callers handle both the same way.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }

            // Find returns an already tracked entity without a query when the context holds one,
            // otherwise it loads the row by key.
            var result = _context.Employees.Find(id);
            if (result == null)
            {
                throw new KeyNotFoundException();
            }
            // The single-employee overloads take only the entity, unlike the list paths that pass
            // preloaded bags.
            var isEmpFileComplete = objCommon.CheckEmployeeFilesProcessed(result);
            // BaseRate is computed only here and in GetEmployeesByDepartment; the other readers
            // leave it unset.
            var baseRate = objCommon.CalculateBaseRateForEmployee(result);
            // Defaults are applied to the tracked entity, so a later SaveChanges on this context
            // would write them.
            if (result.Rating == null || result.Rating == "")
                result.Rating = DefaultFieldValues.NewHireRating;
            if (!result.MaxHoursPerWeek.HasValue)
            {
                string _maxWorkingHours;
                // Only an explicit true selects the ambassador limit.
                if (result.IsCollegeStudent != null && result.IsCollegeStudent == true)
                {
                    _maxWorkingHours = DefaultFieldValues.MaxWorkingHoursForAmbassador;
                }
                else
                {
                    _maxWorkingHours = DefaultFieldValues.MaxWorkingHours;
                }
                // An empty default string leaves MaxHoursPerWeek null.
                result.MaxHoursPerWeek = _maxWorkingHours != null && _maxWorkingHours != "" ? Convert.ToInt32(_maxWorkingHours) : result.MaxHoursPerWeek;
            }
            if (!result.SeasonEndDate.HasValue)
            {
                string _seasonEndDate = DefaultFieldValues.SeasonEndDate;
                // Parsing uses the current culture.
                result.SeasonEndDate = _seasonEndDate != null && _seasonEndDate != "" ? Convert.ToDateTime(_seasonEndDate) : result.SeasonEndDate;
            }
            if (!result.SeasonStartDate.HasValue)
            {
                string _seasonStartDate = DefaultFieldValues.SeasonStartDate;
                // An empty default leaves SeasonStartDate null.
                result.SeasonStartDate = _seasonStartDate != null && _seasonStartDate != "" ? Convert.ToDateTime(_seasonStartDate) : result.SeasonStartDate;
            }
            // The result adds BaseRate to the same fields the list readers map.
            var objEmployee = new Abstraction.Employee.Employee
            {
                EmployeeID = result.EmployeeID,
                FirstName = result.FirstName,
                MiddleName = result.MiddleName,
                LastName = result.LastName,
                Address1 = result.Address1,
                Address2 = result.Address2,
                Address3 = result.Address3,
                City = result.City,
                State = result.State,
                PostalCode = result.PostalCode,
                Rating = result.Rating,
                MaritalStatus = result.MaritalStatus,
                Dependants = result.Dependants,
                Phone = result.Phone,
                SSN = result.SSN,
                DOB = result.DOB,
                DateOfHire = result.DateOfHire,
                MaxHoursPerWeek = result.MaxHoursPerWeek,
                Gender = result.Gender,
                ADPFileNo = Convert.ToInt32(result.ADPFileNo),
                ADPStatus = result.ADPStatus,
                SeasonStartDate = result.SeasonStartDate,
                SeasonEndDate = result.SeasonEndDate,
                MugshotID = result.MugshotID,
                ContactName = result.ContactName,
                ContactPhone = result.ContactPhone,
                CellPhone = result.CellPhone,
                IsCollegeStudent = result.IsCollegeStudent,
                AlternatePhone = result.AlternatePhone,
                Contact2Name = result.Contact2Name,
                Contact2Phone = result.Contact2Phone,
                HomeDepartment = result.HomeDepartment,
                CreatedOn = result.CreatedOn,
                UpdatedOn = result.UpdatedOn,
                IsActive = result.IsActive,
                IsEmpFileComplete = isEmpFileComplete,
                BaseRate = baseRate,
            };
            return objEmployee;
        }

        /// <summary>
        /// Gets departments for given employee id.
        /// </summary>
        /// <param name="id">Unique id associated to employee.</param>
        /// <returns>List of departments.</returns>
        public List<Abstraction.Department.IDepartment> GetEmployeeDepartment(int id)
        {
            // No existence check is made for the employee; an unknown id yields an empty list.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            // The home department is found by joining the employee's HomeDepartment code to
            // Department.ADPCode. It is null when the employee is missing or no department has
            // that code. If several departments share the code, FirstOrDefault picks one without a
            // defined order.
            var homeDepartment = _context.Employees.Join(_context.Departments, e => e.HomeDepartment, d => d.ADPCode, (e, d) => new { e, d })
                                .Where(h => h.e.EmployeeID == id)
                                .Select(h => h.d).FirstOrDefault();
            // Only explicit EmployeeDepartments mappings are listed, so a home department without
            // a mapping row is not in the result.
            var lstEmployeeDepartmentsMapping = _context.EmployeeDepartments.Where(x => x.EmployeeID == id).ToList();
            List<Abstraction.Department.IDepartment> lstEmployeeDepartments = new List<Abstraction.Department.IDepartment>();
            foreach (var item in lstEmployeeDepartmentsMapping)
            {
                // Each mapping costs one Find, which queries the database unless the department is
                // already tracked.
                var dept = _context.Departments.Find(item.DepartmentID);
                // A mapping pointing at a missing department is skipped silently.
                if (dept != null)
                {
                    var mapItem = new Abstraction.Department.Department
                    {
                        DepartmentId = dept.DepartmentId,
                        ADPCode = dept.ADPCode,
                        DepartmentName = dept.DepartmentName,
                        ParentId = dept.ParentId,
                        CreatedOn = dept.CreatedOn,
                        UpdatedOn = dept.UpdatedOn,
                        IsActive = dept.IsActive
                    };
                    // Departments are compared by DepartmentId, so exactly those mappings that
                    // point at the joined home department are flagged.
                    mapItem.IsHomeDepartment = homeDepartment != null && dept.DepartmentId == homeDepartment.DepartmentId;
                    lstEmployeeDepartments.Add(mapItem);
                }
            }
            // The list keeps the order of the mapping rows as read.
            return lstEmployeeDepartments;
        }

        /// <summary>
        /// Gets file detail for given employee id.
        /// </summary>
        /// <param name="id">Unique id associated to employee.</param>
        /// <returns>List of process doc which checked in emp file.</returns>
        public List<Abstraction.Employee.IProcessDoc> GetEmployeeFileDetail(int id)
        {
            // Non-positive ids are rejected before any query runs.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            // The employee's filed documents are loaded once, so the per-document lookups below
            // run in memory.
            var lstEmployeeFiles = _context.EmployeeFiles.Where(x => x.EmployeeID == id).ToList();
            // One entry is produced for each process document that passes the age rule, whether or
            // not it has been filed.
            List<Abstraction.Employee.IProcessDoc> lstProcessDocs = new List<Abstraction.Employee.IProcessDoc>();
            // The employee must exist; without a DOB the employee counts as an adult below.
            var employee = _context.Employees.FirstOrDefault(x => x.EmployeeID == id);
            // The ProcessDocs query is enumerated directly; inside the loop only in-memory data is
            // consulted, so no second query runs while this one is open.
            foreach (var doc in _context.ProcessDocs)
            {
                // A document is listed when the employee is under 18 by today's date, or when its
                // title does not contain "14-17". Adults therefore never see the "14-17"
                // documents, while minors see all of them.
                if ((employee.DOB.HasValue && objCommon.GetAge(DateTime.Today, employee.DOB.Value) < 18) || !doc.Title.Contains("14-17"))
                {
                    // cr is a lazy filter over the in-memory list and is evaluated each time Count
                    // or FirstOrDefault is called.
                    var cr = lstEmployeeFiles.Where(x => x.ProcessDocID == doc.ProcessDocID);
                    // IsProcessDocSubmitted is true when any file row matches. DateCompleted is
                    // taken from the first matching row and formatted with ToShortDateString,
                    // which follows the current culture.
                    Abstraction.Employee.ProcessDoc localProcessDoc = new Abstraction.Employee.ProcessDoc
                    {
                        IsProcessDocSubmitted = cr.Count() > 0,
                        ProcessDocID = doc.ProcessDocID,
                        Title = doc.Title,
                        DocumentImage = doc.DocumentImage,
                        DateCreated = doc.DateCreated,
                        DateCompleted = cr.Count() > 0 ? cr.FirstOrDefault().DateCompleted.Value.ToShortDateString() : null
                    };
                    lstProcessDocs.Add(localProcessDoc);
                }
            }

            // Entries keep the order in which the ProcessDocs query returned them.
            return lstProcessDocs;
        }

        /// <summary>
        /// Gets employee mugshot image for the given employee id.
        /// </summary>
        /// <param name="id">Unique id associated to employee.</param>
        /// <returns>Returns instance of Image.</returns>
        public Abstraction.Employee.IImage GetEmployeeImage(int id)
        {
            // Non-positive ids raise the same exception type as an unknown employee.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            // Find uses the tracked entity if present, otherwise loads by key.
            var employee = _context.Employees.Find(id);

            // An unknown employee raises KeyNotFoundException.
            if (employee == null)
            {
                throw new KeyNotFoundException("No image found for this employee.");
            }
            // A null or unmatched MugshotID yields no image and leads to the empty result below.
            var image = _context.Images.FirstOrDefault(x => x.ImageID == employee.MugshotID);
            if (image != null)
            {
                // ConvertedImage holds a base64 string of the stored bytes after
                // CommonMethods.Crop is applied with 174, 184 and a centre anchor; Image1 still
                // carries the uncropped bytes.
                Abstraction.Employee.IImage objImage = new Abstraction.Employee.Image
                {
                    ImageID = image.ImageID,
                    Image1 = image.Image1,
                    FileName = image.FileName,
                    ContentType = image.ContentType,
                    CreatedOn = image.CreatedOn,
                    ConvertedImage = Convert.ToBase64String(CommonMethods.Crop(image.Image1, 174, 184, CommonEnums.AnchorPosition.Center).ToArray()),
                };
                // Both the raw and the cropped forms are returned, so callers can use either.
                return objImage;
            }
            // When there is no image the method returns an empty Image object rather than null, so
            // callers check its fields instead of testing for null.
            return (new Abstraction.Employee.Image());
        }

        /// <summary>
        /// Gets the employee notes.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public List<INote> GetEmployeeNotes(int id)
        {
            // Non-positive ids are rejected; an unknown employee simply returns an empty list.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            // All notes for the employee are loaded and become tracked.
            var lstEmployeeNotes = _context.Notes.Where(x => x.EmployeeID == id).ToList();
            List<INote> lstEmpNotes = new List<INote>();
            foreach (var note in lstEmployeeNotes)
            {
                // Because each note is already tracked from the query above, Find returns that
                // same instance without another database call.
                var localNote = _context.Notes.Find(note.NoteID);
                if (localNote != null)
                {
                    // NoteFrom is built by a separate query per note, joining first and last name
                    // with a space; it is null when no user matches UserID.
                    Abstraction.Employee.Note noteItem = new Abstraction.Employee.Note
                    {
                        NoteID = localNote.NoteID,
                        EmployeeID = localNote.EmployeeID,
                        NoteDate = localNote.NoteDate,
                        NoteText = localNote.NoteText,
                        UserID = localNote.UserID,
                        NoteFrom = _context.Users.Where(x => x.UserID == localNote.UserID)
                            .Select(x => x.FirstName + " " + x.LastName).FirstOrDefault()
                    };
                    lstEmpNotes.Add(noteItem);
                }
            }
            // Notes are returned newest first by NoteDate.
            lstEmpNotes = lstEmpNotes.OrderByDescending(x => x.NoteDate).ToList();
            return lstEmpNotes;
        }

        /// <summary>
        /// Adds the employee note.
        /// </summary>
        /// <param name="note">The note.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">note - Note should not be null.</exception>
        public INote AddEmployeeNote(INote note)
        {
            // Only a null note is rejected; its fields are copied without validation.
            if (note == null)
            {
                throw new ArgumentNullException("note", "Note should not be null.");
            }
            // NoteDate is set from the server clock, so any date on the incoming note is ignored
            // and the returned note keeps its own value.
            var localNote = new Note
            {
                NoteText = note.NoteText,
                EmployeeID = note.EmployeeID,
                NoteDate = DateTime.Now,
                UserID = note.UserID,
            };
            // Add returns the entity that SaveChanges then inserts; its NoteID is read after the
            // save so the database-assigned key is available.
            var result = _context.Notes.Add(localNote);
            _context.SaveChanges();
            note.NoteID = result.NoteID;
            // The caller's object is returned with only NoteID changed.
            return note;
        }

        /// <summary>
        /// Get Employee vacation
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<IVacation> GetEmployeeVacations(int id)
        {
            // Non-positive ids are rejected before querying.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            // The window is twelve months back from the current time and is applied to CreatedOn,
            // so both active and deactivated vacations created in that span are included.
            DateTime CreateDate = DateTime.Now.AddMonths(-12);
            var lstEmployeeAddedVacation = _context.Vacations.Where(x => x.EmployeeId == id && x.CreatedOn >= CreateDate).ToList();
            List<IVacation> lstEmployeeVacation = new List<IVacation>();
            foreach (var vacation in lstEmployeeAddedVacation)
            {
                // Find returns the instance already tracked by the query above.
                var localVacation = _context.Vacations.Find(vacation.VacationId);
                if (localVacation != null)
                {
                    // A deactivated vacation produces two history entries, one for its creation
                    // and one for its deletion; an active one produces only the creation entry.
                    if (localVacation.IsActive == false)
                    {
                        // For this "Added" entry UpdatedOn is set to CreatedOn so that the later
                        // sort places it at creation time. The "/" in "MM/dd/yyyy" is replaced by
                        // the current culture's date separator. HrsUserName comes from one user
                        // query per entry.
                        Abstraction.Employee.Vacation addEmployeeVacationItem = new Abstraction.Employee.Vacation()
                        {
                            VacationId = localVacation.VacationId,
                            StartDate = localVacation.StartDate,
                            EndDate = localVacation.EndDate,
                            Notes = localVacation.Notes,
                            EmployeeId = localVacation.EmployeeId,
                            UserId = localVacation.UserId,
                            CreatedOn = localVacation.CreatedOn,
                            UpdatedOn = localVacation.CreatedOn,
                            IsActive = localVacation.IsActive,
                            Description = "Added vacation" + " from " + localVacation.StartDate.ToString("MM/dd/yyyy") + " - " + localVacation.EndDate.ToString("MM/dd/yyyy"),
                            HrsUserName = _context.Users.Where(x => x.UserID == localVacation.UserId).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault()
                        };
                        // The "Deleted" entry uses UpdatedOn, the deactivation time, as its
                        // CreatedOn. A null UpdatedOn becomes DateTime.MinValue through
                        // Convert.ToDateTime.
                        Abstraction.Employee.Vacation deleteEmployeeVacationItem = new Abstraction.Employee.Vacation()
                        {
                            VacationId = localVacation.VacationId,
                            StartDate = localVacation.StartDate,
                            EndDate = localVacation.EndDate,
                            Notes = localVacation.Notes,
                            EmployeeId = localVacation.EmployeeId,
                            UserId = localVacation.UserId,
                            CreatedOn = Convert.ToDateTime(localVacation.UpdatedOn),
                            UpdatedOn = localVacation.UpdatedOn,
                            IsActive = localVacation.IsActive,
                            Description = "Deleted vacation" + " from " + localVacation.StartDate.ToString("MM/dd/yyyy") + " - " + localVacation.EndDate.ToString("MM/dd/yyyy"),
                            HrsUserName = _context.Users.Where(x => x.UserID == localVacation.UserId)
                                .Select(x => x.FirstName + " " + x.LastName).FirstOrDefault()
                        };
                        // The deletion entry is added before the creation entry.
                        lstEmployeeVacation.Add(deleteEmployeeVacationItem);
                        lstEmployeeVacation.Add(addEmployeeVacationItem);
                    }
                    else
                    {
                        // Active vacations keep their real UpdatedOn, which can be null for rows
                        // saved without one.
                        Abstraction.Employee.Vacation addEmployeeVacationItem = new Abstraction.Employee.Vacation()
                        {
                            VacationId = localVacation.VacationId,
                            StartDate = localVacation.StartDate,
                            EndDate = localVacation.EndDate,
                            Notes = localVacation.Notes,
                            EmployeeId = localVacation.EmployeeId,
                            UserId = localVacation.UserId,
                            CreatedOn = localVacation.CreatedOn,
                            UpdatedOn = localVacation.UpdatedOn,
                            IsActive = localVacation.IsActive,
                            Description = "Added vacation" + " from " + localVacation.StartDate.ToString("MM/dd/yyyy") + " - " + localVacation.EndDate.ToString("MM/dd/yyyy"),
                            HrsUserName = _context.Users.Where(x => x.UserID == localVacation.UserId).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault()
                        };
                        lstEmployeeVacation.Add(addEmployeeVacationItem);
                    }
                }
            }
            // Sorting by UpdatedOn descending puts the newest events first. Null UpdatedOn values
            // sort last because null compares lower than any date, and ties keep insertion order
            // because OrderByDescending is stable.
            lstEmployeeVacation = lstEmployeeVacation.OrderByDescending(x => x.UpdatedOn).ToList();
            return lstEmployeeVacation;
        }

        /// <summary>
        /// Get the vacation for next six months
        /// </summary>
        /// <param name="id">Employee id</param>
        /// <returns></returns>
        public List<IVacation> GetEmployeeVacationsWithinSixMonths(int id)
        {
            // Non-positive ids are rejected before querying.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            // This returns every active vacation that ends today or later, including ones already
            // under way, and starts within six months, with the latest end first.
            var xDate = DateTime.Today;
            // AddMonths keeps the day of the month but clamps it to the last day when the target
            // month is shorter.
            var xSixMonths = xDate.AddMonths(6);
            var lstEmployeeAddedVacationList =
                _context.Vacations.Where(x => x.EmployeeId == id && x.IsActive == true && x.EndDate >= xDate && x.StartDate <= xSixMonths).OrderByDescending(x => x.EndDate).ToList();
            // The list is consumed through an IEnumerable view without another query.
            IEnumerable<Vacation> lstEmployeeAddedVacation = lstEmployeeAddedVacationList;
            List<IVacation> lstEmployeeVacation = new List<IVacation>();

            foreach (var vacation in lstEmployeeAddedVacation)
            {
                // Find returns the tracked instance already loaded by the query.
                var localVacation = _context.Vacations.Find(vacation.VacationId);
                if (localVacation != null)
                {
                    // Unlike GetEmployeeVacations, no description or user name is added here.
                    Abstraction.Employee.Vacation vacationItem = new Abstraction.Employee.Vacation
                    {
                        VacationId = localVacation.VacationId,
                        StartDate = localVacation.StartDate,
                        EndDate = localVacation.EndDate,
                        Notes = localVacation.Notes,
                        EmployeeId = localVacation.EmployeeId,
                        UserId = localVacation.UserId,
                        CreatedOn = localVacation.CreatedOn,
                        UpdatedOn = localVacation.UpdatedOn,
                        IsActive = localVacation.IsActive,
                    };
                    lstEmployeeVacation.Add(vacationItem);
                }
            }

            // The order from the query, latest EndDate first, is kept.
            return lstEmployeeVacation;
        }

        /// <summary>
        /// Delete the Employee Blackout
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteEmployeeVacation(int id)
        {
            bool isSuccess = false;
            // Non-positive ids are rejected before any lookup.
            if (id <= 0)
            {
                throw new KeyNotFoundException("VacationId should not be less than equal to 0.");
            }
            // An unknown vacation id raises KeyNotFoundException below.
            var result = _context.Vacations.Find(id);
            if (result == null)
            {
                throw new KeyNotFoundException();
            }
            // This is a soft delete: the row remains with IsActive false, which is how
            // GetEmployeeVacations can later report it as deleted.
            result.IsActive = false;
            // UpdatedOn records the deactivation time, and becomes the deletion entry's CreatedOn
            // in the vacation history; deleting an already inactive vacation only moves this time
            // forward.
            result.UpdatedOn = DateTime.Now;
            _context.SaveChanges();
            isSuccess = true;
            // The method returns true or throws; there is no path that returns false.
            return isSuccess;
        }

        /// <summary>
        /// Get the Employee unavilability times
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<IBlackout> GetEmployeeUnavailableTimes(int id)
        {
            // Non-positive ids are rejected; an unknown employee gives an empty list.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            var lstEmployeeAddedBlackout = _context.Blackouts.Where(x => x.EmployeeID == id).ToList();
            List<IBlackout> lstEmployeeBlackout = new List<IBlackout>();
            foreach (var blackout in lstEmployeeAddedBlackout)
            {
                // Find returns the blackout already tracked by the query above.
                var localBlackout = _context.Blackouts.Find(blackout.BlackoutID);
                if (localBlackout != null)
                {
                    // Only the identifying fields, the day and the shift timing reference are
                    // mapped.
                    Abstraction.Employee.Blackout blackoutItem = new Abstraction.Employee.Blackout
                    {
                        BlackoutID = localBlackout.BlackoutID,
                        EmployeeID = localBlackout.EmployeeID,
                        DayOfWeek = localBlackout.DayOfWeek,
                        ShiftTimingId = localBlackout.ShiftTimingId
                    };
                    lstEmployeeBlackout.Add(blackoutItem);
                }
            }
            // Enum.Parse turns each stored day name into DayOfWeek, so the list runs Sunday first
            // to Saturday last. It is case-sensitive and throws ArgumentException for text that is
            // neither an enum name nor a number.
            lstEmployeeBlackout = lstEmployeeBlackout.OrderBy(s => Enum.Parse(typeof(DayOfWeek), s.DayOfWeek)).ToList();
            return lstEmployeeBlackout;
        }

        /// <summary>
        /// Add Employee Vacation
        /// </summary>
        /// <param name="Vacation"></param>
        /// <returns></returns>
        public IVacation AddVacation(IVacation vacation)
        {
            // Only a null argument is rejected; the dates and employee id are stored as given.
            if (vacation == null)
            {
                throw new ArgumentNullException("vacation", "Vacation should not be null.");
            }
            // CreatedOn and UpdatedOn come from two separate DateTime.Now calls and can differ by
            // a few ticks. IsActive is copied from the caller rather than forced to true.
            var Vacation = new Vacation
            {
                EmployeeId = vacation.EmployeeId,
                StartDate = vacation.StartDate,
                EndDate = vacation.EndDate,
                UserId = vacation.UserId,
                Notes = vacation.Notes,
                IsActive = vacation.IsActive,
                CreatedOn = DateTime.Now,
                UpdatedOn = DateTime.Now
            };
            var result = _context.Vacations.Add(Vacation);
            _context.SaveChanges();
            // The generated key is read from the saved entity and copied onto the caller's object,
            // which is then returned.
            vacation.VacationId = result.VacationId;
            return vacation;
        }

        /// <summary>
        /// Delete the Employee Unavaliable time
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteEmployeeUnavailableTime(int id)
        {
            bool isSuccess = false;
            // Non-positive ids are rejected before any lookup.
            if (id <= 0)
            {
                throw new KeyNotFoundException("Id should not be less than equal to 0.");
            }
            // An unknown blackout id raises KeyNotFoundException below.
            var result = _context.Blackouts.FirstOrDefault(x => x.BlackoutID == id);
            if (result == null)
            {
                throw new KeyNotFoundException("No such unavailable time exist for an employee");
            }
            // Unlike vacations, blackouts are removed outright, so no history of them remains.
            _context.Blackouts.Remove(result);
            _context.SaveChanges();
            isSuccess = true;
            // The method returns true or throws.
            return isSuccess;
        }

        /// <summary>
        /// Add the Employee Unavaliable Time
        /// </summary>
        /// <param name="blackout"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public IBlackout AddEmployeeUnavailableTime(Abstraction.Employee.Blackout blackout, int id)
        {
            // A null blackout is rejected before the id check.
            if (blackout == null)
            {
                throw new ArgumentNullException("blackout", "UnavailableTime object should not be null.");
            }
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            bool resultValue = false;
            // The existing blackouts are looked up by the id argument, while a new row below takes
            // blackout.EmployeeID, so the upsert matches only when both refer to the same
            // employee.
            List<Blackout> lstDayofWeek = _context.Blackouts.Where(x => x.EmployeeID == id).ToList();
            var blackoutForDayOfWeek = new Blackout();
            // At most one blackout per employee and day is kept: the first row whose DayOfWeek
            // text equals the incoming one, compared case-sensitively, is reused.
            foreach (var dayofweek in lstDayofWeek)
            {
                if (dayofweek.DayOfWeek == blackout.DayOfWeek)
                {
                    blackoutForDayOfWeek = dayofweek;
                    resultValue = true;
                    break;
                }

            }

            // When a blackout for that day exists, only its ShiftTimingId is changed. The returned
            // object's BlackoutID is not set in this path.
            if (resultValue)
            {
                blackoutForDayOfWeek.ShiftTimingId = blackout.ShiftTimingId;
                _context.SaveChanges();
            }
            else
            {
                // Otherwise a new row is inserted with the caller's day, employee and shift
                // timing.
                var employeeUnavailableTime = new Blackout
                {
                    DayOfWeek = blackout.DayOfWeek,
                    EmployeeID = blackout.EmployeeID,
                    ShiftTimingId = blackout.ShiftTimingId
                };
                var result = _context.Blackouts.Add(employeeUnavailableTime);
                _context.SaveChanges();
                // The database-assigned key is copied back onto the caller's object.
                blackout.BlackoutID = result.BlackoutID;
            }
            return blackout;
        }

        /// <summary>
        /// Add the  Vacation
        /// </summary>
        /// <param name="vacation"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public IVacation AddVacation(Abstraction.Employee.Vacation vacation, int id)
        {
            // id is only checked for being positive; the stored EmployeeId comes from the vacation
            // object.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            // Unlike the IVacation overload, UpdatedOn is not set here, so it stays at whatever
            // the entity defaults to.
            var Vacation = new Vacation
            {
                EmployeeId = vacation.EmployeeId,
                StartDate = vacation.StartDate,
                EndDate = vacation.EndDate,
                UserId = vacation.UserId,
                Notes = vacation.Notes,
                IsActive = vacation.IsActive,
                CreatedOn = DateTime.Now,
            };
            _context.Vacations.Add(Vacation);
            _context.SaveChanges();
            // The key is read from the entity after SaveChanges has filled it.
            vacation.VacationId = Vacation.VacationId;
            return vacation;
        }

        /// <summary>
        /// Updates employee detail for given employee id.
        /// </summary>
        /// <param name="employee">An instance of Employee.</param>
        /// <param name="id">Unique id associated to employee.</param>
        /// <returns>Returns updates employee instance.</returns>
        public IEmployee UpdateEmployeeDetail(Abstraction.Employee.Employee employee, int id)
        {
            // Non-positive ids are rejected before lookup.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            // When no employee has this id nothing is changed, SaveChanges still runs for any
            // other pending changes on the context, and the input is returned unchanged.
            var result = _context.Employees.Find(id);
            if (result != null)
            {               
                // Only the editable fields below are copied; name, address, SSN and the other
                // fields are left as stored.
                result.Rating = employee.Rating;
                result.Gender = employee.Gender;
                result.IsCollegeStudent = employee.IsCollegeStudent;
                result.IsActive = employee.IsActive;
                result.SeasonStartDate = employee.SeasonStartDate;
                result.SeasonEndDate = employee.SeasonEndDate;
                result.MaxHoursPerWeek = employee.MaxHoursPerWeek;
                result.Phone = employee.Phone;
                result.CellPhone = employee.CellPhone;
                result.AlternatePhone = employee.AlternatePhone;
                result.ContactName = employee.ContactName;
                result.ContactPhone = employee.ContactPhone;
                result.Contact2Name = employee.Contact2Name;
                result.Contact2Phone = employee.Contact2Phone;
                // UpdatedOn comes from the caller, not from the server clock.
                result.UpdatedOn = employee.UpdatedOn;
            }
            _context.SaveChanges();
            // The caller's object is returned, not a fresh read of the stored row.
            return employee;
        }

        /// <summary>
        /// Updates employee department association for given employee id.
        /// </summary>
        /// <param name="departmentIds">Comma separated list of department to associate employee with.</param>
        /// <param name="id">Unique id associated to employee.</param>
        /// <returns>Boolean result true/false.</returns>
        public bool UpdateEmployeeDepartmentAssociation(string departmentIds, int id)
        {
            var isSuccess = false;
            // Non-positive ids are rejected before the database call.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            try
            {
                // The stored procedure receives the employee id and the comma-separated department
                // list; ExecuteSqlCommand turns {0} and {1} into command parameters rather than
                // pasting the values into the SQL text.
                _context.Database.ExecuteSqlCommand("exec UpdateEmployeeDepartment {0}, {1}", id, departmentIds);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                // The exception is written to the console and rethrown with its original stack, so
                // callers see either true or the exception.
                Console.WriteLine(ex);
                isSuccess = false;
                throw;
            }
            return isSuccess;
        }

        /// <summary>
        /// Updates employee file (Process Doc).for given employee id.
        /// </summary>
        /// <param name="processDocIds">Comma separated list of Process Docs.</param>
        /// <param name="id">Unique id associated to employee.</param>
        /// <returns>Boolean result true/false.</returns>
        public bool UpdateEmployeeFile(string processDocIds, int id)
        {
            // Non-positive ids are rejected before any work.
            var isSuccess = false;
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            try
            {
                // Surrounding whitespace, then leading and trailing commas, are stripped. For
                // example " 3,5, " becomes "3,5", and ",," becomes empty, which takes the
                // clear-all branch below. A null argument throws inside the try and is rethrown.
                processDocIds = processDocIds.Trim().Trim(new char[] { ',' });
                if (!String.IsNullOrEmpty(processDocIds))
                {
                    //Added to delete those process doc which are unchecked now
                    List<int> processDocIdList = new List<int>();
                    // Each piece is converted with Convert.ToInt32. An empty piece such as the
                    // middle of "3,,5" throws FormatException, while spaces around a number are
                    // tolerated.
                    foreach (var processDocId in processDocIds.Split(','))
                    {
                        processDocIdList.Add(Convert.ToInt32(processDocId));
                    }
                    // Files whose process doc is absent from the list are removed; rows with a
                    // null ProcessDocID are kept in this branch.
                    var lstEmployeeFilesToDelete = _context.EmployeeFiles.Where(x => x.EmployeeID == id && x.ProcessDocID != null &&
                        !processDocIdList.Contains(x.ProcessDocID.Value));
                    // The query is enumerated here, and each row is marked for deletion on the
                    // context.
                    foreach (var employeeFileToDelete in lstEmployeeFilesToDelete)
                    {
                        _context.EmployeeFiles.Remove(employeeFileToDelete);
                    }

                    // The deletions are saved in their own SaveChanges before the stored procedure
                    // adds rows, so the two steps are not one database transaction.
                    _context.SaveChanges();

                    // Only ids without an existing file row are passed on. For example, with the
                    // list "3,5" and a row for 3 already present, the string becomes "5," with a
                    // trailing comma. Each id costs one Any query.
                    string convertedProcessDocIds = "";
                    foreach (var processDocId in processDocIds.Split(','))
                    {
                        int id1 = Convert.ToInt32(processDocId);
                        if (!_context.EmployeeFiles.Any(x => x.EmployeeID == id && x.ProcessDocID == id1))
                            convertedProcessDocIds = convertedProcessDocIds + processDocId + ",";
                    }
                    // The procedure runs only when at least one new id remains, so a list whose
                    // docs are all filed causes no call.
                    if (!String.IsNullOrEmpty(convertedProcessDocIds))
                        _context.Database.ExecuteSqlCommand("exec UpdateEmployeeFile {0}, {1}", id, convertedProcessDocIds);
                }
                else
                {
                    // An empty list removes every file row for the employee, including those with
                    // a null ProcessDocID.
                    var lstEmployeeFilesToDelete = _context.EmployeeFiles.Where(x => x.EmployeeID == id);
                    foreach (var employeeFileToDelete in lstEmployeeFilesToDelete)
                    {
                        _context.EmployeeFiles.Remove(employeeFileToDelete);
                    }

                    _context.SaveChanges();
                }

                // Reaching this line means every step succeeded; any failure jumps to the catch
                // and is rethrown.
                isSuccess = true;
            }
            catch (Exception ex)
            {
                // The exception is logged to the console and rethrown unchanged.
                Console.WriteLine(ex);
                isSuccess = false;
                throw;
            }
            return isSuccess;
        }

        /// <summary>
        /// Updates the mugshot image for given employee id.
        /// </summary>
        /// <param name="image">Instance of image with modified data.</param>
        /// <param name="id">Unique id associated to employee.</param>
        /// <returns>Returns updates image instance.</returns>
        public IImage UpdateEmployeeImage(Abstraction.Employee.Image image, int id)
        {
            // A null image is rejected before the id check.
            if (image == null)
            {
                throw new ArgumentNullException("image", "Image object should not be null.");
            }
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            // An id with no employee makes FirstOrDefault return null, so reading MugshotID throws
            // NullReferenceException.
            var mID = _context.Employees.Where(x => x.EmployeeID == id).FirstOrDefault().MugshotID;
            // A null or 0 MugshotID both mean the employee has no image yet, and lead to the
            // insert branch.
            if (mID != null && mID != 0)
            {
                // An existing image row is overwritten in place, so the MugshotID does not change.
                // If the id points at no row, nothing is changed and no new image is created.
                var result = _context.Images.Find(mID);
                if (result != null)
                {
                    // ConvertedImage must be valid base64; otherwise Convert.FromBase64String
                    // throws FormatException.
                    result.Image1 = Convert.FromBase64String(image.ConvertedImage);
                    result.ContentType = image.ContentType;
                    result.FileName = image.FileName;
                    // CreatedOn is reset to the replacement time.
                    result.CreatedOn = DateTime.Now;
                }
                _context.SaveChanges();
            }
            else
            {
                // A new image row is built from the decoded bytes.
                Image localImage = new Image
                {
                    Image1 = Convert.FromBase64String(image.ConvertedImage),
                    ContentType = image.ContentType,
                    FileName = image.FileName,
                    CreatedOn = DateTime.Now
                };
                _context.Images.Add(localImage);
                // This first save gives the image its database key, which must exist before the
                // employee row can point at it.
                _context.SaveChanges();
                int imageID = localImage.ImageID;
                // The employee is read again and linked to the new image, and the second save
                // stores that link.
                _context.Employees.Where(x => x.EmployeeID == id).FirstOrDefault().MugshotID = imageID;
                _context.SaveChanges();
            }
            // The caller's image object is returned as received; its ImageID is not filled in.
            return image;
        }

        /// <summary>
        /// Gets the employees by department.
        /// </summary>
        /// <param name="departmentId">The department identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException"></exception>
        public List<IEmployee> GetEmployeesByDepartment(int departmentId)
        {
            // Non-positive ids are rejected before any query.
            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }
            // The department must exist and be active; otherwise KeyNotFoundException is thrown
            // below.
            var objDept = _context.Departments.Where(x => x.DepartmentId == departmentId && x.IsActive == true)
                    .FirstOrDefault();
            if (objDept == null)
            {
                throw new KeyNotFoundException("No such department exist in a system.");
            }
            // These id queries are only composed here; they run as subqueries inside the employee
            // query below.
            var lstEmployeeIds =
                _context.EmployeeDepartments.Where(x => x.DepartmentID == departmentId).Select(y => y.EmployeeID);
            // Employees also belong to the department when their HomeDepartment code equals the
            // department's ADPCode, even without a mapping row.
            var lstEmployeeHomeDeptIds = _context.Employees.Where(x => x.HomeDepartment == objDept.ADPCode).Select(y => y.EmployeeID);
            // Union drops duplicates, so an employee who is both mapped and homed here appears
            // once.
            var lstEmployeeIdsToFilter = lstEmployeeHomeDeptIds.Union(lstEmployeeIds);
            // Only active employees are kept.
            var lstEmpData = new ConcurrentBag<Employee>(_context.Employees.Where(x => lstEmployeeIdsToFilter.Contains(x.EmployeeID) && x.IsActive == true));
            ConcurrentBag<IEmployee> lstEmployee = new ConcurrentBag<IEmployee>();
            ConcurrentBag<ProcessDoc> lstProcessDocs = new ConcurrentBag<ProcessDoc>(_context.ProcessDocs);
            // Files, and the wages below, are limited to these employees, while ProcessDocs and
            // Seasons are loaded whole.
            ConcurrentBag<EmployeeFile> lstEmpFiles = new ConcurrentBag<EmployeeFile>(_context.EmployeeFiles.Where(x => x.EmployeeID != null && lstEmployeeIdsToFilter.Contains(x.EmployeeID.Value)));

            // All seasons are loaded; the base-rate calculation receives these and the filtered
            // wages as preloaded bags.
            ConcurrentBag<Season> seaons = new ConcurrentBag<Season>(_context.Seasons);
            ConcurrentBag<Wage> wages = new ConcurrentBag<Wage>(_context.Wages.Where(x => x.EmployeeID != null && lstEmployeeIdsToFilter.Contains(x.EmployeeID.Value)));
            // The body runs concurrently, so the result order is unspecified, as in GetEmployees.
            Parallel.ForEach(lstEmpData, employee =>
            {
                // Null entries are skipped.
                if (employee != null)
                {
                    // The file-complete flag uses the preloaded bags.
                    var isEmpFileComplete = objCommon.CheckEmployeeFilesProcessed(employee, lstProcessDocs, lstEmpFiles);
                    // BaseRate comes from the preloaded seasons and wages rather than from
                    // per-employee queries.
                    var baseRate = objCommon.CalculateBaseRateForEmployee(employee, seaons, wages);
                    // IsNullOrEmpty gives the same test as the explicit null-or-empty checks in
                    // the other readers.
                    if (string.IsNullOrEmpty(employee.Rating))
                        employee.Rating = DefaultFieldValues.NewHireRating;
                    if (!employee.MaxHoursPerWeek.HasValue)
                    {
                        string _maxWorkingHours;
                        // Only an explicit true selects the ambassador limit.
                        if (employee.IsCollegeStudent != null && employee.IsCollegeStudent == true)
                        {
                            _maxWorkingHours = DefaultFieldValues.MaxWorkingHoursForAmbassador;
                        }
                        else
                        {
                            _maxWorkingHours = DefaultFieldValues.MaxWorkingHours;
                        }
                        // An empty default leaves MaxHoursPerWeek null.
                        employee.MaxHoursPerWeek = string.IsNullOrEmpty(_maxWorkingHours) ? employee.MaxHoursPerWeek : Convert.ToInt32(_maxWorkingHours);
                    }
                    if (!employee.SeasonEndDate.HasValue)
                    {
                        string _seasonEndDate = DefaultFieldValues.SeasonEndDate;
                        // Parsing uses the current culture.
                        employee.SeasonEndDate = string.IsNullOrEmpty(_seasonEndDate) ? employee.SeasonEndDate : Convert.ToDateTime(_seasonEndDate);
                    }
                    if (!employee.SeasonStartDate.HasValue)
                    {
                        string _seasonStartDate = DefaultFieldValues.SeasonStartDate;
                        // An empty default leaves SeasonStartDate null.
                        employee.SeasonStartDate = string.IsNullOrEmpty(_seasonStartDate) ? employee.SeasonStartDate : Convert.ToDateTime(_seasonStartDate);
                    }
                    // Both the file-complete flag and BaseRate are mapped here.
                    var item = new Abstraction.Employee.Employee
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
                        ADPFileNo = Convert.ToInt32(employee.ADPFileNo),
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
                        IsActive = employee.IsActive,
                        IsEmpFileComplete = isEmpFileComplete,
                        BaseRate = baseRate
                    };
                    // The thread-safe bag collects results from concurrent iterations.
                    lstEmployee.Add(item);
                }
            });
            // The list order depends on thread scheduling.
            return lstEmployee.ToList();
        }

        /// <summary>
        /// Filters the unavailable employees.
        /// </summary>
        /// <param name="departmentId">The department identifier.</param>
        /// <param name="selectedWeekStart">The selected week start.</param>
        /// <param name="weekDay">The week day.</param>
        /// <param name="shiftSpecificationId">The shift specification identifier.</param>
        /// <param name="localProposedScheduleEntry">The local proposed schedule entry.</param>
        /// <param name="isAssignemp">if set to <c>true</c> [isassignemp].</param>
        /// <returns></returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// DepartmentId should not be less than equal to 0.
        /// or
        /// ShiftSpecificationId should not be less than equal to 0.
        /// or
        /// Week Day should not be null.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Select a Working Week
        /// or
        /// Working Week is inappropriate
        /// </exception>
        public List<IEmployee> FilterUnavailableEmployees(int departmentId, string selectedWeekStart, string weekDay, int shiftSpecificationId, Abstraction.ScheduleProposal.ProposedScheduleEntry localProposedScheduleEntry, bool isAssignemp)
        {
            // Each required input is checked in turn; the first failing one decides the exception.
            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }
            if (shiftSpecificationId <= 0)
            {
                throw new KeyNotFoundException("ShiftSpecificationId should not be less than equal to 0.");
            }
            // weekDay must later equal a DayOfWeek name exactly, such as "Monday".
            if (string.IsNullOrEmpty(weekDay))
            {
                throw new KeyNotFoundException("Week Day should not be null.");
            }
            if (string.IsNullOrEmpty(selectedWeekStart))
            {
                throw new Exception("Select a Working Week");
            }
            DateTime weekStart;
            // selectedWeekStart must be month/day/year with a one- or two-digit month and day and
            // a four-digit year, parsed with the invariant culture.
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekStart))
            {
                throw new Exception("Working Week is inappropriate");
            }
            // weekStart moves forward one day at a time until its English day name equals weekDay;
            // for a Monday start and "Wednesday" it advances two days. Any text that is not a day
            // name keeps the loop running until AddDays throws ArgumentOutOfRangeException.
            for (; weekStart.DayOfWeek.ToString() != weekDay; weekStart = weekStart.AddDays(1)) ;
            List<IEmployee> lstAllEmployees = new List<IEmployee>();

            // The candidates are the active employees that GetEmployeesByDepartment returns, by
            // mapping or by home department.
            lstAllEmployees = GetEmployeesByDepartment(departmentId);
            List<IEmployee> lstEmployeesToRemove = new List<IEmployee>();
            List<IEmployee> lstEmployeesToRemoveVacation = new List<IEmployee>();
            // The map is filled only for minors who already have entries in the window; others
            // read 0 below.
            Dictionary<int, double> empHoursForWeek = new Dictionary<int, double>();

            // The hour window runs seven days from the proposed entry's start, not from the
            // adjusted weekStart.
            var startDate = localProposedScheduleEntry.StartDate;
            var endDate = startDate.AddDays(7);

            // The shift's start and end times are converted with the same extension as the
            // blackout times below, so the values can be compared directly.
            var timeofDay = localProposedScheduleEntry.StartDate.TimeOfDay.Format24HoursForShiftTime();
            var timeofEndDay = localProposedScheduleEntry.EndDate.TimeOfDay.Format24HoursForShiftTime();
            foreach (var employee in lstAllEmployees)
            {
                // A vacation counts only if it is active and covers the chosen weekday date; the
                // query runs when Count is called below.
                var empVacationDate = _context.Vacations.Where(x => x.EmployeeId == employee.EmployeeID && weekStart >= x.StartDate && weekStart <= x.EndDate && x.IsActive == true);

                // Only the first blackout for that employee and day is used;
                // AddEmployeeUnavailableTime keeps at most one per day.
                var employeeUnavailableTimes =
                _context.Blackouts.Where(x => x.EmployeeID == employee.EmployeeID && x.DayOfWeek == weekDay).FirstOrDefault();

                //for vacation check
                if (empVacationDate != null && empVacationDate.Count() > 0)
                {
                    // A vacation takes precedence, so the blackout is not examined for that
                    // employee.
                    lstEmployeesToRemoveVacation.Add(employee);
                }
                //for unavailabilty check
                else if (employeeUnavailableTimes != null)
                {

                    // The blackout points at a shift timing that gives its start and end.
                    var unavailableTime = _context.ShiftTimings.Where(x => x.ShiftTimingId == employeeUnavailableTimes.ShiftTimingId).FirstOrDefault();
                    if (unavailableTime != null)
                    {

                        var unavailableTimeStartDateTime = unavailableTime.StartTime.Format24HoursForShiftTime();
                        var unavailableTimeEndDateTime = unavailableTime.EndTime.Format24HoursForShiftTime();

                        // Removal needs the whole shift inside the blackout, with SeasonStartDate
                        // before the entry start. A blackout from 9 to 17 removes an employee for
                        // a 10 to 14 shift but not for 8 to 12. A null SeasonStartDate makes the
                        // comparison false, so that employee is never removed here.
                        if (timeofDay >= unavailableTimeStartDateTime && timeofEndDay <= unavailableTimeEndDateTime && employee.SeasonStartDate < startDate)
                        {
                            lstEmployeesToRemove.Add(employee);
                        }
                    }
                }
            }
            //Remove already assigned employee
            if (isAssignemp)
            {
                // Vacation and blackout findings take effect only when isAssignemp is true.
                // Otherwise both lists are ignored, and only the minor rules below can remove
                // anyone. After the vacation removals, the Where drops the employees found in
                // lstEmployeesToRemove, those whose blackout covers the shift.
                foreach (var vacationEmployee in lstEmployeesToRemoveVacation)
                {
                    // List.Remove matches by reference, which works because these objects came
                    // from this same list.
                    lstAllEmployees.Remove(vacationEmployee);
                }
                //Select unavailable employee for the week start
                lstAllEmployees = lstAllEmployees.Where(c => !lstEmployeesToRemove.Exists(cr => cr.EmployeeID == c.EmployeeID)).ToList();
            }

            //Fetch number of hours for the selected week start date for Minor employee Hours
            List<IEmployee> lstWeeklyWorkingHoursEmployees = new List<IEmployee>();
            // The remaining employees are checked against labor rules, but only those whose age
            // bracket is one of the two minor groups.
            foreach (var emp in lstAllEmployees)
            {
                // Age is taken at today's date, not at the shift date; without a DOB it is 0.
                var age = emp.DOB.HasValue ? objCommon.GetAge(DateTime.Today, emp.DOB.Value) : 0;
                // Brackets are inclusive at both ends and the first active match is used; no match
                // means no checks for this employee.
                AgeMaster ageMasterItem = _context.AgeMasters.Where(x => x.IsActive == true && age >= x.StartAge && age <= x.EndAge).FirstOrDefault();
                // The bracket name, with spaces removed, is compared with the enum names, so a
                // stored name like "Younger Minor" matches YoungerMinor.
                if (ageMasterItem != null && (ageMasterItem.Name.Replace(" ", "") == Enum.GetName(typeof(CommonEnums.AgeGroup), CommonEnums.AgeGroup.YoungerMinor).ToString() || ageMasterItem.Name.Replace(" ", "") == Enum.GetName(typeof(CommonEnums.AgeGroup), CommonEnums.AgeGroup.OlderMinor).ToString()))
                {
                    // This query is deferred and runs again at each Count and foreach. It selects
                    // the employee's entries whose start date falls on or after the window start
                    // and before the window end, comparing dates only.
                    var empItems = _context.ProposedScheduleEntries.Where(x => x.EmployeeID == emp.EmployeeID
                  && DbFunctions.TruncateTime(x.StartDate) >= DbFunctions.TruncateTime(startDate) && DbFunctions.TruncateTime(x.StartDate) < DbFunctions.TruncateTime(endDate)).Select(x => x);
                    // With no entries the employee gets no map entry, and the weekly total below
                    // reads as 0.
                    if (empItems != null && empItems.Count() > 0)
                    {
                        // Hours are summed only for entries whose shift and template qualify.
                        double dblEmpHours = 0;
                        foreach (var sch in empItems)
                        {
                            // Inactive or missing shifts add no hours.
                            var sh = _context.Shifts.Where(x => x.ShiftId == sch.ShiftID && x.IsActive == true).FirstOrDefault();
                            if (sh != null)
                            {
                                // get schedule week details for selected shift spec date
                                var scheduleItem = _context.ScheduleTemplates.Where(x => x.TemplateId == sh.TemplateId && x.IsActive == true).FirstOrDefault();
                                // The shift's template must be active and end on or after the
                                // entry's date; templates without an end date add no hours.
                                if (scheduleItem != null && scheduleItem.EndDate.HasValue && scheduleItem.EndDate.Value.Date >= sch.StartDate.Date)
                                {

                                    // calculate working hours on selceted week days
                                    var shiftTimings = _context.ShiftTimings.Find(sh.ShiftTimingId);
                                    // The hours come from the shift timing, not from the entry's
                                    // own start and end.
                                    var shiftTime = shiftTimings.EndTime - shiftTimings.StartTime;
                                    var hours = shiftTime.TotalHours;
                                    // The absolute value is taken, so a timing stored as 9 to 17
                                    // and one stored as 17 to 9 both count 8 hours.
                                    if (hours < 0)
                                        hours = hours * -1;
                                    // For example, three qualifying 4-hour shifts give 12.
                                    dblEmpHours += hours;
                                }
                            }
                        }
                        // The total is stored per employee id for the weekly check below.
                        empHoursForWeek.Add(emp.EmployeeID, dblEmpHours);
                    }
                    // The entity is loaded so IsSchoolDay can read employee data.
                    var emps = _context.Employees.Find(emp.EmployeeID);
                    // FirstOrDefault over the dictionary yields a default KeyValuePair when the id
                    // is absent, so the weekly total is 0 in that case.
                    var weeklyWorkingHoursForEmp = empHoursForWeek.Where(x => x.Key == emp.EmployeeID).FirstOrDefault().Value;

                    //Fetch Shiftspecification working hours
                    TimeSpan shiftspecDays = localProposedScheduleEntry.EndDate - localProposedScheduleEntry.StartDate;
                    var intAgeMasterId = ageMasterItem.AgeMasterId;
                    // Without an active labor-law row for the bracket, no limit checks run and the
                    // employee stays in the list.
                    var laborLawsItem = _context.LaborLawsMasters.Where(x => x.AgeMasterId == intAgeMasterId && x.IsActive == true).FirstOrDefault();
                    // The schedule proposal repository shares this context and email service for
                    // the school-session checks.
                    ScheduleProposalRepository localScheduleProposalRepository = new ScheduleProposalRepository(_context, EmailService);
                    decimal? workingFromTimeLimit;
                    decimal? workingToTimeLimit;
                    if (laborLawsItem != null)
                    {
                        // The permitted working window bounds are converted to the same scale as
                        // the shift times.
                        workingFromTimeLimit = laborLawsItem.WorkingFromTimeLimit.Format24HoursForWorkingLimit();
                        workingToTimeLimit = laborLawsItem.WorkingToTimeLimit.Format24HoursForWorkingLimit();
                        // under 14
                        if (ageMasterItem.Name.Replace(" ", "") == Enum.GetName(typeof(CommonEnums.AgeGroup), CommonEnums.AgeGroup.YoungerMinor).ToString())
                        {
                            // Six or more stored entries in the window remove the employee.
                            if (empItems.Count() >= 6)
                                lstWeeklyWorkingHoursEmployees.Add(emp);
                            // During a school session the daily limit depends on whether this is a
                            // school day for the employee; outside a session the non-school-day
                            // limit always applies.
                            if (localScheduleProposalRepository.IsSchoolInSession(localProposedScheduleEntry))
                            {
                                if (localScheduleProposalRepository.IsSchoolDay(emps, localProposedScheduleEntry))
                                {
                                    // A missing school-day limit falls back to the general daily
                                    // limit. If both are null, Convert.ToInt32 yields 0, so any
                                    // shift longer than zero exceeds it.
                                    var intDailyWorkingLimitHoursOnSchoolDay = (laborLawsItem.DailyWorkingLimitHoursOnSchoolDay == null) ? Convert.ToInt32(laborLawsItem.DailyWorkingLimitHours) :
                                        Convert.ToInt32(laborLawsItem.DailyWorkingLimitHoursOnSchoolDay);
                                    // For example, a 4-hour shift against a limit of 3 removes the
                                    // employee.
                                    if (shiftspecDays.TotalHours > intDailyWorkingLimitHoursOnSchoolDay)
                                    {
                                        lstWeeklyWorkingHoursEmployees.Add(emp);
                                    }
                                }
                                else
                                {
                                    // A missing non-school-day limit falls back to the general
                                    // daily limit.
                                    var intDailyWorkingLimitHoursOnNonSchoolDay = (laborLawsItem.DailyWorkingLimitHoursOnNonSchoolDay == null) ? Convert.ToInt32(laborLawsItem.DailyWorkingLimitHours) :
                                        Convert.ToInt32(laborLawsItem.DailyWorkingLimitHoursOnNonSchoolDay);
                                    // A shift longer than the limit removes the employee.
                                    if (shiftspecDays.TotalHours > intDailyWorkingLimitHoursOnNonSchoolDay)
                                    {
                                        lstWeeklyWorkingHoursEmployees.Add(emp);
                                    }
                                }
                                // The employee is removed when a bound is set and the shift starts
                                // or ends outside the permitted window, for example a start of 20
                                // against a window ending at 19.
                                if ((laborLawsItem.WorkingFromTimeLimit != null && !(timeofDay >= workingFromTimeLimit && timeofDay <= workingToTimeLimit)) || (laborLawsItem.WorkingToTimeLimit != null && !(timeofEndDay >= workingFromTimeLimit && timeofEndDay <= workingToTimeLimit)))
                                {
                                    // The same employee can be added several times across these
                                    // checks.
                                    lstWeeklyWorkingHoursEmployees.Add(emp);
                                }
                                // The already scheduled weekly total, not counting the proposed
                                // shift unless it is stored, must not exceed the weekly limit; 20
                                // hours against 18 removes the employee.
                                if (laborLawsItem.WeeklyWorkingLimitHours != null && weeklyWorkingHoursForEmp > Convert.ToInt32(laborLawsItem.WeeklyWorkingLimitHours))
                                { lstWeeklyWorkingHoursEmployees.Add(emp); }
                            }
                            else
                            {
                                // Outside a school session the time-window check runs first, with
                                // the same rule as above.
                                if ((laborLawsItem.WorkingFromTimeLimit != null && !(timeofDay >= workingFromTimeLimit && timeofDay <= workingToTimeLimit)) || (laborLawsItem.WorkingToTimeLimit != null && !(timeofEndDay >= workingFromTimeLimit && timeofEndDay <= workingToTimeLimit)))
                                {
                                    lstWeeklyWorkingHoursEmployees.Add(emp);
                                }
                                // Outside a session the non-school-day limit applies, falling back
                                // to the general one.
                                var intDailyWorkingLimitHoursOnNonSchoolDay = (laborLawsItem.DailyWorkingLimitHoursOnNonSchoolDay == null) ? Convert.ToInt32(laborLawsItem.DailyWorkingLimitHours) :
                                                                        Convert.ToInt32(laborLawsItem.DailyWorkingLimitHoursOnNonSchoolDay);
                                // A longer shift removes the employee.
                                if (shiftspecDays.TotalHours > intDailyWorkingLimitHoursOnNonSchoolDay)
                                {
                                    lstWeeklyWorkingHoursEmployees.Add(emp);
                                }
                                // The weekly total is compared as above.
                                if (laborLawsItem.WeeklyWorkingLimitHours != null && weeklyWorkingHoursForEmp > Convert.ToInt32(laborLawsItem.WeeklyWorkingLimitHours))
                                { lstWeeklyWorkingHoursEmployees.Add(emp); }
                            }
                        }
                        // 14-17
                        else if (ageMasterItem.Name.Replace(" ", "") == Enum.GetName(typeof(CommonEnums.AgeGroup), CommonEnums.AgeGroup.OlderMinor).ToString())
                        {
                            // The older group uses the same count rule: six or more stored entries
                            // in the window remove the employee.
                            if (empItems.Count() >= 6)
                                lstWeeklyWorkingHoursEmployees.Add(emp);
                            // The older group then applies the same session and school-day checks
                            // as the younger group, with its own labor-law values.
                            if (localScheduleProposalRepository.IsSchoolInSession(localProposedScheduleEntry))
                            {
                                if (localScheduleProposalRepository.IsSchoolDay(emps, localProposedScheduleEntry))
                                {
                                    // A missing school-day limit falls back to the general daily
                                    // limit.
                                    var intDailyWorkingLimitHoursOnSchoolDay = (laborLawsItem.DailyWorkingLimitHoursOnSchoolDay == null) ? Convert.ToInt32(laborLawsItem.DailyWorkingLimitHours) :
                                                                            Convert.ToInt32(laborLawsItem.DailyWorkingLimitHoursOnSchoolDay);
                                    // A shift longer than the limit removes the employee.
                                    if (shiftspecDays.TotalHours > intDailyWorkingLimitHoursOnSchoolDay)
                                    {
                                        lstWeeklyWorkingHoursEmployees.Add(emp);
                                    }
                                }
                                else
                                {
                                    // A missing non-school-day limit falls back to the general
                                    // daily limit.
                                    var intDailyWorkingLimitHoursOnNonSchoolDay = (laborLawsItem.DailyWorkingLimitHoursOnNonSchoolDay == null) ? Convert.ToInt32(laborLawsItem.DailyWorkingLimitHours) :
                                                                                     Convert.ToInt32(laborLawsItem.DailyWorkingLimitHoursOnNonSchoolDay);
                                    // A longer shift removes the employee.
                                    if (shiftspecDays.TotalHours > intDailyWorkingLimitHoursOnNonSchoolDay)
                                    {
                                        lstWeeklyWorkingHoursEmployees.Add(emp);
                                    }
                                }
                                // A start or end outside the permitted window removes the
                                // employee.
                                if ((laborLawsItem.WorkingFromTimeLimit != null && !(timeofDay >= workingFromTimeLimit && timeofDay <= workingToTimeLimit)) || (laborLawsItem.WorkingToTimeLimit != null && !(timeofEndDay >= workingFromTimeLimit && timeofEndDay <= workingToTimeLimit)))
                                {
                                    lstWeeklyWorkingHoursEmployees.Add(emp);
                                }
                                // A weekly total over the limit removes the employee.
                                if (laborLawsItem.WeeklyWorkingLimitHours != null && weeklyWorkingHoursForEmp > Convert.ToInt32(laborLawsItem.WeeklyWorkingLimitHours))
                                { lstWeeklyWorkingHoursEmployees.Add(emp); }
                            }
                            else
                            {
                                // Outside a session the non-school-day limit applies.
                                var intDailyWorkingLimitHoursOnNonSchoolDay = (laborLawsItem.DailyWorkingLimitHoursOnNonSchoolDay == null) ? Convert.ToInt32(laborLawsItem.DailyWorkingLimitHours) :
                                                                                                                  Convert.ToInt32(laborLawsItem.DailyWorkingLimitHoursOnNonSchoolDay);
                                // A longer shift removes the employee.
                                if (shiftspecDays.TotalHours > intDailyWorkingLimitHoursOnNonSchoolDay)
                                {
                                    lstWeeklyWorkingHoursEmployees.Add(emp);
                                }
                                // The time-window rule is the same as in the other branches.
                                if ((laborLawsItem.WorkingFromTimeLimit != null && !(timeofDay >= workingFromTimeLimit && timeofDay <= workingToTimeLimit)) || (laborLawsItem.WorkingToTimeLimit != null && !(timeofEndDay >= workingFromTimeLimit && timeofEndDay <= workingToTimeLimit)))
                                {
                                    lstWeeklyWorkingHoursEmployees.Add(emp);
                                }
                                // The weekly total is compared with the limit.
                                if (laborLawsItem.WeeklyWorkingLimitHours != null && weeklyWorkingHoursForEmp > Convert.ToInt32(laborLawsItem.WeeklyWorkingLimitHours))
                                { lstWeeklyWorkingHoursEmployees.Add(emp); }
                            }
                        }
                    }
                }
            }

            // Duplicates are harmless: the first Remove takes the employee out, and later ones
            // find nothing and return false.
            foreach (var item in lstWeeklyWorkingHoursEmployees)
            {
                lstAllEmployees.Remove(item);
            }
            // The remaining employees keep the order in which GetEmployeesByDepartment returned
            // them.
            return lstAllEmployees;
        }

        /// <summary>
        /// Gets the default employee maximum hours per week.
        /// </summary>
        /// <returns></returns>
        public string GetDefaultEmployeeMaxHoursPerWeek()
        {
            // The raw default string is returned, so it may be empty or non-numeric.
            return DefaultFieldValues.MaxWorkingHours;
        }

        /// <summary>
        /// Gets the default ambassador maximum hours per week.
        /// </summary>
        /// <returns></returns>
        public string GetDefaultAmbassadorMaxHoursPerWeek()
        {
            // The raw ambassador default is returned unparsed.
            return DefaultFieldValues.MaxWorkingHoursForAmbassador;
        }

        /// <summary>
        /// Gets the employees for assigned departments.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">UserId should not be less than equal to 0.</exception>
        public List<IEmployee> GetEmployeesForAssignedDepartments(int userId)
        {
            // Non-positive user ids are rejected before any lookup.
            if (userId <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }
            // The ids come from the department-based lookup on CommonMethods for this user.
            var lstEmployeeIds = objCommon.GetDepartmentwiseEmployeesForLoggedInUser(userId);
            // Now is captured once so every birthday comparison uses the same moment.
            var now = DateTime.Now;
            // Only active employees with these ids are loaded, and the query runs here.
            var lstEmployeeData = new List<Employee>(_context.Employees.Where(x => lstEmployeeIds.Contains(x.EmployeeID) && x.IsActive == true));
            // This returns up to 12 active employees whose birthday has already passed this
            // calendar year, earliest in the year first; those without a DOB are left out. Ties
            // on month and day keep the order in which the rows were read.
            var empData = lstEmployeeData
                .Where(e => lstEmployeeIds.Contains(e.EmployeeID) && e.IsActive == true)
            .Where(e => e.DOB.HasValue && IsBeforeNow(now, e.DOB.Value))
            .OrderBy(e => e.DOB.Value.Month)
            .ThenBy(e => e.DOB.Value.Day)
            .Take(12)
            .ToList();
            List<IEmployee> lstEmployee = new List<IEmployee>();
            // One image query runs for each of the at most 12 selected employees.
            foreach (var employee in empData)
            {
                var img_base64 = string.Empty;
                var employeeImage = _context.Images.FirstOrDefault(x => x.ImageID == employee.MugshotID);
                if (employeeImage != null)
                {
                    // The cropped image is base64 encoded; an empty string stands for no image.
                    img_base64 = Convert.ToBase64String(CommonMethods.Crop(employeeImage.Image1, 174, 184, CommonEnums.AnchorPosition.Center).ToArray());
                }

                // Address1 carries the cropped photo as base64 instead of the address; Rating and
                // the other fields are copied without defaults.
                var item = new Abstraction.Employee.Employee
                {
                    EmployeeID = employee.EmployeeID,
                    FirstName = employee.FirstName,
                    MiddleName = employee.MiddleName,
                    LastName = employee.LastName,
                    Address1 = img_base64,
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
                    ADPFileNo = Convert.ToInt32(employee.ADPFileNo),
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
                lstEmployee.Add(item);
            }
            return lstEmployee;
        }

        /// <summary>
        /// Gets the employees department wise.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">UserId should not be less than equal to 0.</exception>
        public List<IEmployee> GetEmployeesDepartmentWise(int userId)
        {
            if (userId <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }
            // The same user-to-employee lookup as GetEmployeesForAssignedDepartments is used.
            var lstEmployeeIds = objCommon.GetDepartmentwiseEmployeesForLoggedInUser(userId);
            // Only active employees are kept, in the order the query returns them.
            var lstEmployeeData = new List<Employee>(_context.Employees.Where(x => lstEmployeeIds.Contains(x.EmployeeID) && x.IsActive == true));
            List<IEmployee> lstEmployee = new List<IEmployee>();
            foreach (var employee in lstEmployeeData)
            {
                // Fields are copied as stored: no defaults, no file-complete flag and no BaseRate
                // are added.
                var item = new Abstraction.Employee.Employee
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
                    ADPFileNo = Convert.ToInt32(employee.ADPFileNo),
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
                lstEmployee.Add(item);
            }
            return lstEmployee;
        }
        /// <summary>
        /// Compares month and day only, ignoring the year. With now in month 5 on day 10, a date in
        /// month 4 or on month 5 day 9 gives true, while month 5 day 10 or any later day gives
        /// false, so today's birthday does not count as passed.
        /// </summary>
        private static bool IsBeforeNow(DateTime now, DateTime dateTime)
        {
            return (dateTime.Month < now.Month) || (dateTime.Month == now.Month && dateTime.Day < now.Day);
        }


    }
}
