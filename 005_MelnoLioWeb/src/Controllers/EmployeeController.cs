/*
 * Exposes employee data over HTTP by turning each route into a call on one EmployeeService that
 * the constructor wires up. That service sits on an EmployeeRepository, which shares one database
 * context with the email and template repositories. Each action checks its route or body input
 * first, throwing KeyNotFoundException on a bad id or a null body. Only when the checks pass does
 * it hand a lambda that wraps the service result in Ok to the inherited Execute method. The
 * controller adds no logic beyond these guards and passes its arguments to the service unchanged.
 */
#region References

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Http;
using MelnoLio.Abstraction.Employee;
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Abstraction.ScheduleProposal;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;

#endregion

namespace MelnoLio.Web.Controllers
{
    /// <summary>
    /// The JWT filter is applied at class level, so it covers every action below, including the
    /// ones without their own HTTP verb or route attribute.
    /// </summary>
    [JwtAuthentication]
    public class EmployeeController : BaseController
    {
        #region Private Variable

        /// <summary>
        /// Web API creates a controller per request, so each request gets its own service instance
        /// and database context, built in the constructor.
        /// </summary>
        private readonly EmployeeService _employeeService;

        #endregion

        #region Constructor

        public EmployeeController()
        {
            // This single context is passed to the template, email and employee repositories, so
            // they all work on the same database unit of work within a request.
            var dbcontext = new HRMSEntities();
            var emailService = new EmailService(new TemplateService(new TemplateRepository(dbcontext)),
                new EmailRepository(dbcontext));

            // The employee repository also receives the email service, so repository operations
            // may send templated mail using this same context.
            var employeeRepository = new EmployeeRepository(dbcontext, emailService);

            _employeeService =
                new EmployeeService(employeeRepository);
        }
        #endregion

        #region /api/employee/

        [HttpGet]
        [Route("api/employee/service")]
        public IHttpActionResult EmployeePullService()
        {
            // Takes no input and returns whatever the service's pull operation yields, wrapped in
            // Ok by Execute.
            return Execute(() => Ok(_employeeService.EmployeePullService()));
        }

        #endregion

        #region api/employee/

        [HttpGet]
        public IHttpActionResult GetEmployees()
        {
            // The parameterless overload defaults to active employees, so a plain GET returns the
            // same result as api/employee/active/true.
            return GetEmployees(true);
        }

        [HttpGet]
        [Route("api/employee/active/{isActive}")]
        public IHttpActionResult GetEmployees(bool isActive)
        {
            return Execute(() => Ok(_employeeService.GetEmployees(isActive)));
        }


        #endregion

        #region api/employee/departmentwise

        [HttpGet]
        [Route("api/employee/departmentwise/{departmentId}")]
        public IHttpActionResult GetEmployeesByDepartment(int departmentId)
        {
            // The guard runs before Execute is called, so this exception is raised outside the
            // delegate that Execute receives. Every other guard in this controller follows the
            // same pattern.
            if (departmentId <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeesByDepartment(departmentId)));
        }

        #endregion

        #region api/employee/

        [HttpPut]
        public IHttpActionResult UpdateEmployeeDetail([FromBody] Abstraction.Employee.Employee employee, int id)
        {
            // Only the id is checked; a null employee body is passed to the service as is.
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.UpdateEmployeeDetail(employee, id)));
        }

        [HttpGet]
        [Route("api/employee/lastsync")]
        public IHttpActionResult LastEmployeeSync()
        {
            return Execute(() => Ok(_employeeService.LastEmployeeSync()));
        }

        #endregion

        #region api/employee/maxHoursPerWeek

        /// <summary>
        /// The two max-hours endpoints take no arguments and differ only in which service default
        /// they read: regular employee or ambassador.
        /// </summary>
        [HttpGet]
        [Route("api/employee/maxHoursPerWeek")]
        public IHttpActionResult GetDefaultEmployeeMaxHoursPerWeek()
        {
            return Execute(() => Ok(_employeeService.GetDefaultEmployeeMaxHoursPerWeek()));
        }

        [HttpGet]
        [Route("api/employee/ambassadorMaxHoursPerWeek")]
        public IHttpActionResult GetDefaultAmbassadorMaxHoursPerWeek()
        {
            return Execute(() => Ok(_employeeService.GetDefaultAmbassadorMaxHoursPerWeek()));
        }

        #endregion

        #region api/employee/

        public IHttpActionResult GetEmployeeById(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeeById(id)));
        }

        #endregion

        #region api/employee/department

        [HttpGet]
        [Route("api/employee/department/{id}")]
        public IHttpActionResult GetEmployeeDepartment(int id)
        {
            // Here id is the employee's id, matching the route shared with the PUT below, which
            // reads or replaces that employee's department links.
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeeDepartment(id)));
        }

        [HttpPut]
        [Route("api/employee/department/{id}")]
        public IHttpActionResult UpdateEmployeeDepartmentAssociation([FromBody] string departmentIds, int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.UpdateEmployeeDepartmentAssociation(departmentIds, id)));
        }
        #endregion

        #region api/employee/file

        [HttpGet]
        [Route("api/employee/file/{id}")]
        public IHttpActionResult GetEmployeeFileDetail(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeeFileDetail(id)));
        }

        /// <summary>
        /// As with departments, the process document ids are a single body string forwarded
        /// unparsed.
        /// </summary>
        [HttpPut]
        [Route("api/employee/file/{id}")]
        public IHttpActionResult UpdateEmployeeFile([FromBody] string processDocIds, int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.UpdateEmployeeFile(processDocIds, id)));
        }
        #endregion

        #region api/employee/image

        [HttpGet]
        [Route("api/employee/image/{id}")]
        public IHttpActionResult GetEmployeeImage(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeeImage(id)));
        }

        [HttpPut]
        [Route("api/employee/image/{id}")]
        public IHttpActionResult UpdateEmployeeImage([FromBody] Abstraction.Employee.Image image, int id)
        {
            // The null-image check runs before the id check, so a request with both problems
            // reports the missing image.
            if (image == null)
                throw new KeyNotFoundException("Image object should not be null.");

            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.UpdateEmployeeImage(image, id)));
        }
        #endregion

        #region api/employee/notes

        [HttpGet]
        [Route("api/employee/notes/{id}")]
        public IHttpActionResult GetEmployeeNotes(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeeNotes(id)));
        }

        [HttpPost]
        [Route("api/employee/notes")]
        public IHttpActionResult AddEmployeeNote([FromBody] Abstraction.Employee.Note note)
        {
            // A note carries no route id, so only the null check is done here; any employee
            // reference must be inside the note body.
            if (note == null)
                throw new KeyNotFoundException("Note should not be null.");

            return Execute(() => Ok(_employeeService.AddEmployeeNote(note)));
        }
        #endregion

        #region api/employee/vacation

        [HttpGet]
        [Route("api/employee/vacation/{id}")]
        public IHttpActionResult GetEmployeeVacations(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeeVacations(id)));
        }

        [HttpGet]
        [Route("api/employee/vacation/six/{id}")]
        public IHttpActionResult GetEmployeeVacationsWithinSixMonths(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeeVacationsWithinSixMonths(id)));
        }

        [HttpPost]
        [Route("api/employee/vacation")]
        public IHttpActionResult AddVacation([FromBody] Abstraction.Employee.Vacation vacation)
        {
            if (vacation == null)
                throw new KeyNotFoundException("Vacation should not be null");

            return Execute(() => Ok(_employeeService.AddVacation(vacation)));
        }

        /// <summary>
        /// Unlike the GET routes in this region, the id here is a vacation's own id, as the error
        /// message states, not an employee id.
        /// </summary>
        [HttpDelete]
        [Route("api/employee/vacation/{id}")]
        public IHttpActionResult DeleteEmployeeVacation(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("VacationId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.DeleteEmployeeVacation(id)));
        }
        #endregion

        #region api/employee/unavailabletime

        [HttpGet]
        [Route("api/employee/unavailable/{id}")]
        public IHttpActionResult GetEmployeeUnavailableTimes(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeeUnavailableTimes(id)));
        }

        /// <summary>
        /// GET, DELETE and POST share the route template api/employee/unavailable/{id} and are told
        /// apart only by HTTP verb. The GET and POST messages name id as the employee id, while
        /// this one says only Id.
        /// </summary>
        [HttpDelete]
        [Route("api/employee/unavailable/{id}")]
        public IHttpActionResult DeleteEmployeeUnavailableTime(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("Id should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.DeleteEmployeeUnavailableTime(id)));
        }

        [HttpPost]
        [Route("api/employee/unavailable/{id}")]
        public IHttpActionResult AddEmployeeUnavailableTime([FromBody] Abstraction.Employee.Blackout blackout, int id)
        {
            // The null-blackout check runs before the id check, as in UpdateEmployeeImage.
            if (blackout == null)
                throw new KeyNotFoundException("Unavailable object should not be null");

            if (id <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.AddEmployeeUnavailableTime(blackout, id)));
        }
        #endregion

        #region api/employee/FilterUnavailableEmployees

        /// <summary>
        /// All inputs except the proposed entry come from the query string; the proposed schedule
        /// entry is the only body parameter and is not checked here.
        /// </summary>
        [HttpPost]
        [Route("api/employee/FilterUnavailableEmployees")]
        public IHttpActionResult FilterUnavailableEmployees(int departmentId, string selectedWeekStart, string weekDay,
            int shiftSpecificationId, [FromBody] Abstraction.ScheduleProposal.ProposedScheduleEntry localProposedScheduleEntry, bool isAssignemp)
        {
            // Checks run in a fixed order: department, shift specification, week day, then week
            // start. The first failure decides the error, and the week-start checks throw a plain
            // Exception rather than KeyNotFoundException.
            if (departmentId <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");

            if (shiftSpecificationId <= 0)
                throw new KeyNotFoundException("ShiftSpecificationId should not be less than equal to 0.");

            if (string.IsNullOrEmpty(weekDay))
                throw new KeyNotFoundException("Week Day should not be null.");

            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            // The week start must match M/d/yyyy exactly under the invariant culture: "3/7/2021"
            // and "12/25/2021" parse, while "2021-03-07" or "3/7/21" are rejected. The parsed
            // value is thrown away.
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var _))
                throw new Exception("Working Week is inappropriate");
            // The original week-start string, not a parsed DateTime, goes to the service, along
            // with isAssignemp unchanged.
            return Execute(() => Ok(_employeeService.FilterUnavailableEmployees(departmentId, selectedWeekStart, weekDay,
                shiftSpecificationId, localProposedScheduleEntry, isAssignemp)));
        }
        #endregion

        #region api/employee/GetEmployeesForAssignedDepartments

        [HttpGet]
        [Route("api/employee/GetEmployeesForAssignedDepartments/{userId}")]
        public IHttpActionResult GetEmployeesForAssignedDepartments(int userId)
        {
            // The next three actions scope employees by a user id instead of an employee or
            // department id; each rejects a non-positive user id before calling the service.
            if (userId <= 0)
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeesForAssignedDepartments(userId)));
        }
        #endregion

        #region api/employee/GetEmployeesDepartmentWise

        [HttpGet]
        [Route("api/employee/GetEmployeesDepartmentWise/{userId}")]
        public IHttpActionResult GetEmployeesDepartmentWise(int userId)
        {
            if (userId <= 0)
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeesDepartmentWise(userId)));
        }
        #endregion

        #region api/employee/GetEmployeesDirectoruser

        /// <summary>
        /// This route has no template segments, so userId and isActive must both come from the
        /// query string, for example ?userId=5&amp;isActive=true.
        /// </summary>
        [HttpGet]
        [Route("api/employee/GetEmployeesDirectoruser")]
        public IHttpActionResult GetEmployeesDirectoruser(int userId, bool isActive)
        {
            if (userId <= 0)
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");

            return Execute(() => Ok(_employeeService.GetEmployeesDirectoruser(userId, isActive)));
        }
        #endregion
    }
}
