/*
 * Exposes HR reporting queries as Web API endpoints under api/reports, all behind a JWT
 * authentication filter. Each controller instance builds its own data context, repository and
 * service chain, and nearly every action forwards its route or query values to the ReportsService
 * method of the same purpose. The service call runs inside a lambda, wrapped in Ok and handed to
 * the Execute helper from BaseController. Two department routes reject non-positive ids before
 * Execute is reached. One test action builds an HTML response by hand instead of using Execute.
 */
using MelnoLio.Abstraction.Reports;
using System;
using System.Collections.Generic;
using System.Web.Http;
using MelnoLio.Repository;
using System.Net.Http;
using System.Web;
using MelnoLio.Repository.Jwt.Filters;
using MelnoLio.Abstraction.ScheduleProposal;

namespace MelnoLio.Web.Controllers
{
    /// <summary>
    /// The filter sits on the class, so it is attached to every action below; no action adds or
    /// removes its own authentication.
    /// </summary>
    [JwtAuthentication]
    public class ReportsController : BaseController
    {
        /// <summary>
        /// Set once in the constructor and read by every action; Web API normally creates a new
        /// controller per request, so the service and its context are not shared between requests.
        /// </summary>
        readonly ReportsService _reportsService;

        /// <summary>
        /// The chain is wired by hand, context into repository into service, so there is no
        /// injection point; changing the data source or testing with a fake means editing these
        /// three lines.
        /// </summary>
        public ReportsController()
        {
            var context = new HRMSEntities();
            var repository = new ReportsRepository(context);
            _reportsService = new ReportsService(repository);
        }

        #region Reports

        
        [HttpGet, Route("api/reports/departmentwiseemployees/{departmentId}")]
        public IHttpActionResult GetEmployeesByDepartment(int departmentId)
        {
            // The check runs before and outside Execute, so whatever handling Execute applies does
            // not cover this exception; for example, departmentId 0 or -3 throws
            // KeyNotFoundException straight from the action.
            if (departmentId <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");

            return Execute(() => Ok(this._reportsService.GetEmployeesByDepartment(departmentId)));
        }

        [HttpGet, Route("api/reports/departmentwiseemployeesheadshots/{departmentId}")]
        public IHttpActionResult GetEmployeesHeadShotsByDepartment(int departmentId)
        {
            // Same guard as the plain employee list, so both department-scoped routes accept only
            // ids of 1 or more.
            if (departmentId <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");

            return Execute(() => Ok(this._reportsService.GetEmployeesHeadShotsByDepartment(departmentId)));
        }

        /// <summary>
        /// This overload has no id and passes null to the same service method used by the
        /// department route, so one service method serves both the filtered and the unfiltered
        /// headshot list.
        /// </summary>
        [HttpGet, Route("api/reports/employeesheadshots/")]
        public IHttpActionResult GetEmployeesHeadShotsByDepartment()
        {           
            return Execute(() => Ok(this._reportsService.GetEmployeesHeadShotsByDepartment(null)));
        }
       
        /// <summary>
        /// departmentId is nullable and can be left out of the query string; selectedDate and both
        /// flags are non-nullable and must be supplied for binding.
        /// </summary>
        [HttpGet, Route("api/reports/shiftsbydepartment/")]
        public IHttpActionResult GetShiftsByDepartment(int? departmentId, DateTime selectedDate, bool employeeDetail, bool inActive)
        {
            return Execute(() => Ok(this._reportsService.GetShiftsByDepartment(departmentId, selectedDate, employeeDetail, inActive)));
        }
        [HttpGet, Route("api/reports/employeesandshifts/")]
        public IHttpActionResult GetEmployeesAndShifts(int departmentId, DateTime selectedDate)
        {
            return Execute(() => Ok(this._reportsService.GetEmployeesAndShifts(departmentId, selectedDate)));
        }
        /// <summary>
        /// selectedWeek is passed on as a raw string; any parsing or format check is left to the
        /// service. The same holds for the other string week parameters below.
        /// </summary>
        [HttpGet,Route("api/reports/EmployeesSchedHoursBYDepartment")]
        public IHttpActionResult GetEmployeesSchedHoursBYDepartment(int departmentId,string selectedWeek)
        {
            return Execute(() => Ok(this._reportsService.GetEmployeesSchedHoursBYDepartment(departmentId, selectedWeek)));
        }
        /// <summary>
        /// No verb attribute, so Web API falls back to its naming convention and treats this
        /// Get-prefixed method as a GET action; the same applies to the later routes that lack
        /// HttpGet.
        /// </summary>
        [Route("api/reports/shiftsbyalldepartment/")]
        public IHttpActionResult GetShiftsByAllDepartment(DateTime selectedDate, bool employeeDetail, bool inActive,int DeptartmentId)
        {
            // The parameter order differs from GetShiftsByDepartment: the department id comes last
            // and is required here, not nullable.
            return Execute(() => Ok(this._reportsService.GetShiftsByAllDepartment(selectedDate, employeeDetail, inActive, DeptartmentId)));
        }
        [HttpGet, Route("api/reports/EmployeesWeeklyHoursAnalysis")]
        public IHttpActionResult GetEmployeesWeeklyHoursAnalysis(int departmentId, string selectedWeek)
        {
            return Execute(() => Ok(this._reportsService.GetEmployeesWeeklyHoursAnalysis(departmentId, selectedWeek)));
        }
        [HttpGet, Route("api/reports/EmployeesOverTimeTracking")]
        public IHttpActionResult GetEmployeesOverTimeTracking(int departmentId, string selectedWeek)
        {
            return Execute(() => Ok(this._reportsService.GetEmployeesOverTimeTracking(departmentId, selectedWeek)));
        }

        /// <summary>
        /// ADPFileNo is nullable and may be omitted. The date range and IsTerminated flag are
        /// required query values.
        /// </summary>
        [HttpGet, Route("api/reports/GetPunchHistory")]
        public IHttpActionResult GetPunchHistory(DateTime startDate,DateTime endDate,int? ADPFileNo, bool IsTerminated)
        {

            return Execute(() => Ok(this._reportsService.GetPunchHistory(startDate, endDate, ADPFileNo, IsTerminated)));
        }
        [HttpGet, Route("api/reports/GetAlertHistory")]
        public IHttpActionResult GetAlertHistory(DateTime startDate,DateTime endDate)
        {

            return Execute(() => Ok(this._reportsService.GetAlertHistory(startDate, endDate)));
        }

        /// <summary>
        /// This is the only week-based analysis with no department parameter; the whole week string
        /// is the only input.
        /// </summary>
        [Route("api/reports/DepartmentWeeklyHoursAnalysis")]
        public IHttpActionResult GetDepartmentWeeklyHoursAnalysis(string selectedWeek)
        {
            return Execute(() => Ok(this._reportsService.GetDepartmentWeeklyHoursAnalysis(selectedWeek)));
        }
        /// <summary>
        /// IsGroupbyDepartment is passed through unchanged; the grouping it selects is decided in
        /// the service.
        /// </summary>
        [HttpGet, Route("api/reports/allemployeesandshifts/")]
        public IHttpActionResult GetAllEmployeesAndShifts(DateTime selectedDate, bool IsGroupbyDepartment)
        {
            return Execute(() => Ok(this._reportsService.GetAllEmployeesAndShifts(selectedDate,IsGroupbyDepartment)));
        }

        /// <summary>
        /// The route name and the method name differ, so a search for the route text will not find
        /// this method by name.
        /// </summary>
        [Route("api/reports/GetLaborAnalysisReportItems")]
        public IHttpActionResult GetReportItems(int departmentId, string selectedWeek)
        {
            return Execute(() => Ok(this._reportsService.GetReportItems(departmentId, selectedWeek)));
        }

        [Route("api/reports/GetEmployeePunches")]
        public IHttpActionResult GetEmployeePunches()
        {
            return Execute(() => Ok(this._reportsService.GetEmployeePunches()));
        }

        [HttpGet, Route("api/reports/GetFiniteItemHistory")]
        public IHttpActionResult GetFiniteItemHistory()
        {
            return Execute(() => Ok(this._reportsService.GetFiniteItemHistory()));
        }

        [HttpGet, Route("api/reports/Getoutstandingitemsbyemployee")]
        public IHttpActionResult Getoutstandingitemsbyemployee()
        {
            return Execute(() => Ok(this._reportsService.Getoutstandingitemsbyemployee()));
        }

        [HttpGet, Route("api/reports/GetUnreturnedTotalbyitem")]
        public IHttpActionResult GetUnreturnedTotalbyitem()
        {
            return Execute(() => Ok(this._reportsService.GetUnreturnedTotalbyitem()));
        }

        [HttpGet, Route("api/reports/DailyRollcall")]
        public IHttpActionResult GetDailyRollcall(int departmentId, DateTime reportDateTime)
        {
            return Execute(() => Ok(this._reportsService.GetDailyRollcall(departmentId, reportDateTime)));
        }

        [HttpGet, Route("api/reports/GetOutstandingPunches")]
        public IHttpActionResult GetOutstandingPunches()
        {
            return Execute(() => Ok(this._reportsService.GetOutstandingPunches()));
        }

        /// <summary>
        /// Unlike the string-based week routes, selectedWeek is bound as a DateTime here, so a
        /// value that does not parse fails at model binding before the service is called.
        /// </summary>
        [HttpGet, Route("api/reports/WeeklyEmployeeSchedule")]
        public IHttpActionResult GetWeeklyEmployeeSchedule(int departmentId, DateTime selectedWeek)
        {
            return Execute(() => Ok(this._reportsService.GetWeeklyEmployeeSchedule(departmentId, selectedWeek)));
        }

        [HttpGet, Route("api/reports/GetEquipmentStatistics")]
        public IHttpActionResult GetEquipmentStatistics(DateTime StartDate, DateTime EndDate)
        {
            return Execute(() => Ok(this._reportsService.GetEquipmentStatistics(StartDate, EndDate)));
        }

        /// <summary>
        /// The route is named for labor allocation, while the action and service method are called
        /// LoadReport; weekStart stays a string.
        /// </summary>
        [HttpGet, Route("api/reports/GetEmployeeLaborAllocationbyDepartment")]
        public IHttpActionResult LoadReport(string weekStart)
        {
            return Execute(() => Ok(this._reportsService.LoadReport(weekStart)));
        }

        [HttpGet, Route("api/reports/GetLaborNotificationItems")]
        public IHttpActionResult GetLaborNotificationItems()
        {
            return Execute(() => Ok(this._reportsService.GetLaborNotificationItems()));
        }

        [HttpGet, Route("api/reports/ReturnTypeHTMLTest")]
        public HttpResponseMessage ReturnTypeHTMLTest(string name)
        {
            // The response is built by hand and returned directly, so it bypasses both Execute and
            // content negotiation.
            var response = new HttpResponseMessage();

            //get some html as string values
            var sb = new System.Text.StringBuilder();

            sb.Append(@"<!DOCTYPE html>");
            sb.Append(@"<html lang = ""en"" xmlns = ""http://www.w3.org/1999/xhtml"">");
            sb.Append(@"<head>");
            sb.Append(@"<meta charset = ""utf - 8"" />");
            sb.Append(@"<title>The Man With The Golden Gun</title>");  
            sb.Append(@"</head>");
	        sb.Append(@"<body>"); 
            sb.Append(@"<h1>This is a test html response</h1><hr />");
            // The name query value is HTML-encoded before it is inserted, so input such as "<b>"
            // is shown as the text "&lt;b&gt;" rather than as markup; a missing name becomes empty
            // in the concatenation.
            sb.Append(@"<h2>Welcome "+ HttpUtility.HtmlEncode(name) +"</h2>");
	        sb.Append(@"</body>");
            sb.Append(@"</html>");

            // StringContent defaults to a text/plain content type, which is why the header is
            // replaced on the next statement.
            response.Content = new StringContent(sb.ToString());

            // Only the media type is set, with no charset parameter, and this replaces the default
            // header that StringContent created.
            response.Content.Headers.ContentType
                = new System.Net.Http.Headers.MediaTypeHeaderValue("text/html");

            return response;
        }

        /// <summary>
        /// This route takes weekStart as a DateTime, while the plural route below takes a string
        /// week start.
        /// </summary>
        [HttpGet, Route("api/reports/PreviewProsposedSchedule")]
        public IHttpActionResult GetPreviewProsposedSchedule(int departmentId, DateTime weekStart)
        {
            return Execute(() => Ok(this._reportsService.GetPreviewProsposedSchedule(departmentId, weekStart)));
        }

        [HttpGet, Route("api/reports/GetPreviewProposedSchedules")]
        public IHttpActionResult GetPreviewProposedSchedules(int departmentId, string selectedWeekStart)
        {
            return Execute(() => Ok(this._reportsService.GetPreviewProposedSchedules(departmentId, selectedWeekStart)));
        }

        [HttpGet, Route("api/reports/GetDepartmentalDailyHour")]
        public IHttpActionResult GetDepartmentalDailyHour(DateTime selectedDate)
        {
            return Execute(() => Ok(this._reportsService.GetDepartmentalDailyHour(selectedDate)));
        }

        [HttpGet, Route("api/reports/GetDepartmentalScheduleSummary")]
        public IHttpActionResult GetDepartmentalScheduleSummary(int departmentId, string selectedWeek)
        {
            return Execute(() => Ok(this._reportsService.GetDepartmentalScheduleSummary(departmentId, selectedWeek)));
        }
        [HttpGet, Route("api/reports/GetCallAvailability")]
        public IHttpActionResult GetCallAvailability(int departmentId, string selectedWeek)
        {
            return Execute(() => Ok(this._reportsService.GetCallAvailability(departmentId, selectedWeek)));
        }

        /// <summary>
        /// The list of roll call items is bound from the request body, and the simple parameters
        /// come from the query string, following Web API defaults for simple types.
        /// </summary>
        [HttpPost, Route("api/reports/SaveDailyRollcallsubmission")]
        public IHttpActionResult SaveDailyRollcallsubmission([FromBody]List<DailyRollcallItem> dailyrollcallsubmission, int userId, DateTime Workingweek, int departmentId,bool Issubmitted)
        {
            return Execute(() => Ok(this._reportsService.SaveDailyRollcallsubmission(dailyrollcallsubmission, userId, Workingweek, departmentId, Issubmitted)));
        }

        /// <summary>
        /// This reads back what SaveDailyRollcallsubmission stores, keyed by department and report
        /// date.
        /// </summary>
        [HttpGet, Route("api/reports/DailyRollcallsubmisson")]
        public IHttpActionResult GetDailyRollcallsubmisson(int departmentId, DateTime reportDateTime)
        {
            return Execute(() => Ok(this._reportsService.GetDailyRollcallsubmisson(departmentId, reportDateTime)));
        }
        /// <summary>
        /// Only the department is needed; the service returns the dates that have submissions,
        /// which suit a date picker before DailyRollcallsubmisson is called.
        /// </summary>
        [HttpGet, Route("api/reports/GetRollcallsubmissondates")]
        public IHttpActionResult GetRollcallsubmissondates(int departmentId)
        {
            return Execute(() => Ok(this._reportsService.GetRollcallsubmissondates(departmentId)));
        }

        /// <summary>
        /// This is the same date-range alert history as GetAlertHistory, narrowed to one employee
        /// by EmployeeId.
        /// </summary>
        [HttpGet, Route("api/reports/EmployeeGetAlertHistory")]
        public IHttpActionResult EmployeeGetAlertHistory(DateTime startDate, DateTime endDate, int EmployeeId)
        {

            return Execute(() => Ok(this._reportsService.EmployeeGetAlertHistory(startDate, endDate, EmployeeId)));
        }

        #endregion
    }
}
