/*
 * Serves shift, shift-timing, shift start/end and check-in/out reason-note operations as Web API
 * actions. Most actions check their arguments first, throwing KeyNotFoundException for a null body
 * or an id of zero or less. They then hand the inherited Execute a lambda that calls the one
 * ShiftService and wraps its result in Ok. The checks run outside that lambda, so their exceptions
 * do not pass through Execute. The constructor builds the whole service chain on a single
 * HRMSEntities instance.
 */
using MelnoLio.Abstraction.Shift;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using System;
using System.Collections.Generic;
using System.Web.Http;
using MelnoLio.Abstraction.Issue;

namespace MelnoLio.Web.Controllers
{
    /// <summary>
    /// The attribute sits on the class, so it covers every action below.
    /// </summary>
    [JwtAuthentication]
    public class ShiftController : BaseController
    {
        /// <summary>
        /// The only dependency: every action goes through it, and it lives as long as this
        /// controller instance.
        /// </summary>
        private readonly ShiftService _shiftService;
        public ShiftController()
        {
            // One context is shared by the template, email and shift repositories, so all of them
            // work through the same object.
            HRMSEntities hrms = new HRMSEntities();
            // Objects are built bottom-up because each layer takes the one before it: the template
            // service feeds the email service, which the shift repository takes alongside the
            // context.
            var template = new TemplateService(new TemplateRepository(hrms));
            var emailService = new EmailService(template, new EmailRepository(hrms));
            var _shiftRepository = new ShiftRepository(hrms, emailService);
            _shiftService = new ShiftService(_shiftRepository);
        }

        [HttpPost]
        public IHttpActionResult AddShift([FromBody] Abstraction.Shift.Shift shift)
        {
            // A missing body binds as null and is rejected here, before Execute is called.
            if (shift == null) { throw new KeyNotFoundException("Shift should not be null."); }
            return Execute(() => Ok<IShift>(_shiftService.AddShift(shift)));
        }

        [HttpPut]
        public IHttpActionResult UpdateShift(int id, [FromBody] Abstraction.Shift.Shift shift)
        {
            if (shift == null) { throw new KeyNotFoundException("Shift should not be null."); }
            // The id comes from the URL, not from the shift body, and must be positive; for
            // example, id 0 or -3 throws before any update is attempted.
            if (id <= 0) { throw new KeyNotFoundException("ShiftId should not be less than equal to 0."); }
            return Execute(() => Ok<IShift>(_shiftService.UpdateShift(id, shift)));
        }
        [HttpGet]
        public IHttpActionResult GetShifts()
        {
            return Execute(() => Ok<List<IShift>>(_shiftService.GetShifts()));
        }
        /// <summary>
        /// There is no verb attribute, so by Web API convention the Get prefix makes this a GET
        /// action.
        /// </summary>
        public IHttpActionResult GetShiftById(int id)
        {
            if (id <= 0) { throw new KeyNotFoundException("ShiftId should not be less than equal to 0."); }
            return Execute(() => Ok<IShift>(_shiftService.GetShiftById(id)));
        }
        [HttpGet]
        [Route("api/Shift/TemplateAndYear")]
        public IHttpActionResult GetShiftByTemplateIdAndYear(int templateId, int year)
        {
            // Either value at zero or below is enough to throw; for example, templateId 4 with
            // year 0 fails.
            if (templateId <= 0 || year <= 0) { throw new KeyNotFoundException("TemplateId or year should not be less than equal to 0."); }
            return Execute(() => Ok<List<IShift>>(_shiftService.GetShiftByTemplateIdAndYear(templateId, year)));
        }
        [HttpPost]
        [Route("api/Shift/Reorder")]
        public IHttpActionResult ReorderShifts([FromBody] string shiftNOrder)
        {

            // The body string is passed through unchecked, so its format is whatever
            // ShiftService.ReorderShifts expects.
            return Execute(() => Ok<bool>(_shiftService.ReorderShifts(shiftNOrder)));
        }
        [HttpGet]
        [Route("api/Shift/Years/{departmentId}")]
        public IHttpActionResult GetDistinctYearsByDepartment(int departmentId)
        {
            // Unlike most actions, departmentId is not range-checked here, so 0 or negative values
            // reach the service.
            return Execute(() => Ok<List<int>>(_shiftService.GetDistinctYearsByDepartment(departmentId)));
        }
        [HttpDelete]
        public IHttpActionResult DeleteShift(int id)
        {
            if (id <= 0) { throw new KeyNotFoundException("ShiftId should not be less than equal to 0."); }
            return Execute(() => Ok<bool>(_shiftService.DeleteShift(id)));
        }
        [HttpGet]
        [Route("api/Shift/GetShiftsByTemplateId/{templateId}")]
        public IHttpActionResult GetShiftsByTemplateId(int templateId)
        {
            if (templateId <= 0) { throw new KeyNotFoundException("Template Id should not be less than equal to 0."); }
            return Execute(() => Ok<List<IShift>>(_shiftService.GetShiftsByTemplateId(templateId)));
        }

        [HttpGet]
        [Route("api/Shift/GetShiftSpecifications")]
        public IHttpActionResult GetShiftSpecifications()
        {
            return Execute(() => Ok<List<IShiftSpecification>>(_shiftService.GetShiftSpecifications()));
        }
        [HttpGet]
        [Route("api/Shift/GetShiftTimingsByShiftSpecification/{shiftSpecificationId}")]
        public IHttpActionResult GetShiftTimingsByShiftSpecification(int shiftSpecificationId)
        {
            // shiftSpecificationId is not checked, so any integer is passed on.
            return Execute(() => Ok<List<IShiftTiming>>(_shiftService.GetShiftTimingsByShiftSpecification(shiftSpecificationId)));
        }
        [HttpPost]
        [Route("api/Shift/AddShiftTimings")]
        public IHttpActionResult AddShiftTimings([FromBody] Abstraction.Shift.ShiftTiming shiftTiming)
        {
            if (shiftTiming == null) { throw new KeyNotFoundException("Shift Timing should not be null."); }
            // Only null is rejected here; the ShiftTimingId of a new timing is not checked, unlike
            // in UpdateShiftTimings.
            return Execute(() => Ok<IShiftTiming>(_shiftService.AddShiftTimings(shiftTiming)));
        }
        [HttpPost]
        [Route("api/Shift/UpdateShiftTimings")]
        public IHttpActionResult UpdateShiftTimings([FromBody] Abstraction.Shift.ShiftTiming shiftTiming)
        {
            if (shiftTiming == null) { throw new KeyNotFoundException("Shift Timing should not be null."); }
            // An update needs the existing record's id inside the body, so a timing with
            // ShiftTimingId 0 is refused.
            if (shiftTiming.ShiftTimingId <= 0) { throw new KeyNotFoundException("ShiftTimingId should not be less than equal to 0."); }
            return Execute(() => Ok<IShiftTiming>(_shiftService.UpdateShiftTimings(shiftTiming)));
        }
        [HttpGet]
        [Route("api/Shift/DeleteShiftTimings/{id}")]
        public IHttpActionResult DeleteShiftTimings(int id)
        {
            if (id <= 0) { throw new KeyNotFoundException("ShiftTimingId should not be less than equal to 0."); }
            // Deletion is reached by GET, with the timing id as the last path segment, and the
            // service's bool becomes the response body.
            return Execute(() => Ok<bool>(_shiftService.DeleteShiftTimings(id)));
        }
        [HttpGet]
        [Route("api/Shift/StartShift/{employeeId}/{userId}")]
        public IHttpActionResult StartShift(int employeeId, int userId)
        {
            if (employeeId <= 0) { throw new KeyNotFoundException("Employee Id should not be less than equal to 0."); }
            if (userId <= 0) { throw new KeyNotFoundException("User Id should not be less than equal to 0."); }
            // Both ids come from the path, and the service reports back a list of strings.
            return Execute(() => Ok<List<string>>(_shiftService.StartShift(employeeId, userId)));
        }
        [HttpGet]
        [Route("api/Shift/EndShift/{employeeId}/{userId}")]
        public IHttpActionResult EndShift(int employeeId, int userId)
        {
            if (employeeId <= 0) { throw new KeyNotFoundException("Employee Id should not be less than equal to 0."); }
            if (userId <= 0) { throw new KeyNotFoundException("User Id should not be less than equal to 0."); }
            // The checks are the same as in StartShift, but the result is a list of
            // IShiftMessages.
            return Execute(() => Ok<List<IShiftMessages>>(_shiftService.EndShift(employeeId, userId)));
        }
        [HttpGet]
        [Route("api/Shift/VerifyEmployeeEndShift")]
        public IHttpActionResult VerifyEmployeeEndShift(int employeeId, int userId, string badgeNumber, DateTime punchTime)
        {
            if (employeeId <= 0) { throw new KeyNotFoundException("Employee Id should not be less than equal to 0."); }
            if (userId <= 0) { throw new KeyNotFoundException("User Id should not be less than equal to 0."); }
            // All four values come from the query string; badgeNumber must be non-empty, while
            // punchTime is passed on as bound with no range check.
            if (string.IsNullOrEmpty(badgeNumber)) { throw new KeyNotFoundException("Badge Number should not be null."); }
            return Execute(() => Ok<List<IShiftMessages>>(_shiftService.VerifyEmployeeEndShift(employeeId, userId, badgeNumber, punchTime)));
        }

        [HttpGet]
        [Route("api/Shift/GetCheckInOutReasonnote")]
        public IHttpActionResult GetCheckInOutReasonnote(int departmentId, DateTime selectedWeek, bool isWeek)
        {
            if (departmentId <= 0) { throw new KeyNotFoundException("DepartmentId should not be less than equal to 0."); }
            // Only departmentId is checked; selectedWeek and isWeek go to the service as given.
            return Execute(() => Ok<List<IEmpCheckInOutReasonnote>>(_shiftService.GetCheckInOutReasonnote(departmentId, selectedWeek, isWeek)));
        }
        [HttpGet]
        [Route("api/Shift/GetPerfectAttendanceForEmployee")]
        public IHttpActionResult GetPerfectAttendanceForEmployee( DateTime _startDate, DateTime _endDate,int employeeid)
        {
            // Nothing is checked here: an end date before the start date or a zero employee id is
            // passed straight to the service.
            return Execute(() => Ok<List<IEmpCheckInOutReasonnote>>(_shiftService.GetPerfectAttendanceForEmployee(_startDate, _endDate, employeeid)));
        }
        [HttpPost]
        [Route("api/Shift/Savemailnotificationreasonnotes")]
        public IHttpActionResult Savemailnotificationreasonnotes([FromBody]List<EmpCheckInOutReasonnote> empcheckinoutreasonnote,int userId, DateTime Workingweek, int departmentId)
        {
            // The note list comes from the body and the other three values from the query string;
            // none of them, not even a null list, is checked here.
            return Execute(() => Ok<bool>(_shiftService.Savemailnotificationreasonnotes(empcheckinoutreasonnote, userId, Workingweek, departmentId)));
        }
        [HttpGet]
        [Route("api/Shift/GetPerfectAttendanceCheckInOutReasonnote")]
        public IHttpActionResult GetPerfectAttendanceCheckInOutReasonnote(DateTime _startDate, DateTime _endDate, int employeeid)
        {
            return Execute(() => Ok<List<IEmpCheckInOutReasonnote>>(_shiftService.GetPerfectAttendanceCheckInOutReasonnote(_startDate, _endDate, employeeid)));
        }
        [HttpGet]
        [Route("api/Shift/GetPerfectAttendancepunchissuenote")]
        public IHttpActionResult GetPerfectAttendancepunchissuenote(DateTime _startDate, DateTime _endDate, int employeeid)
        {
            // This returns the concrete PunchIssue type from the Issue abstraction rather than an
            // interface.
            return Execute(() => Ok<List<Abstraction.Issue.PunchIssue>>(_shiftService.GetPerfectAttendancepunchissuenote(_startDate, _endDate, employeeid)));
        }
        [HttpGet]
        [Route("api/Shift/EmployeeGetCheckInOutReasonnote")]
        public IHttpActionResult EmployeeGetCheckInOutReasonnote(DateTime startDate, DateTime endDate,int EmployeeId)
        {
            // It takes the same date range and employee id as the perfect-attendance actions and,
            // like them, validates nothing.
            return Execute(() => Ok<List<IEmpCheckInOutReasonnote>>(_shiftService.EmployeeGetCheckInOutReasonnote(startDate, endDate, EmployeeId)));
        }
    }
}
