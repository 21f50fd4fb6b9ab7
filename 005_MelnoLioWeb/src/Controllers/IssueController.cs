/*
 * Exposes issue, deviation and schedule-entry operations over Web API; each action forwards its
 * arguments to one IssueService call, runs it through the inherited Execute helper and returns the
 * result as 200 OK. The service sits on an IssueRepository over a fresh HRMSEntities context, with
 * no email chain, unlike the department and labor-law controllers. Only a few actions check their
 * input, and those checks throw before Execute is entered. Simple parameters with no route
 * placeholder, such as dates and employee ids, are bound from the query string.
 */
using MelnoLio.Abstraction.Issue;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace MelnoLio.Web.Controllers
{
    [JwtAuthentication]
    public class IssueController : BaseController
    {
        private readonly IssueService _issueService;

        public IssueController()
        {
            // One context per controller instance; Web API builds a new controller for each
            // request.
            HRMSEntities dbContext = new HRMSEntities();

            IssueRepository repo = new IssueRepository(dbContext);
            _issueService = new IssueService(repo);
        }

        [HttpGet]
        [Route("api/Issue/GetAllIssueList/{userId}")]
        public IHttpActionResult GetIssues(int userId)
        {
            if (userId <= 0)
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            return Execute(() =>
            {
                return Ok(_issueService.GetIssues(userId));
            });
        }

        [HttpGet]
        [Route("api/Issue/GetIssuesForReport/{userId}/{departmentid}")]
        public IHttpActionResult GetIssuesForReport(int userId, int departmentid)
        {
            // Only userId is validated; departmentid goes to the service as given, including 0 or
            // negative values.
            if (userId <= 0)
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            return Execute(() =>
            {
                return Ok(_issueService.GetIssuesForReport(userId, departmentid));
            });
        }


        /// <summary>
        /// Has no Route attribute; it unpacks the same four AllIssueDetail fields as SaveIssue but
        /// calls AddPunchIssue instead.
        /// </summary>
        [HttpPost]
        public IHttpActionResult AddPunchIssue([FromBody]AllIssueDetail allIssueDetail)
        {
            // The body is not null-checked before Execute; its fields are first read inside the
            // callback.
            return Execute(() =>
            {
                return Ok(_issueService.AddPunchIssue(allIssueDetail.punchIssue, allIssueDetail.scheduleEntries, allIssueDetail.userId, allIssueDetail.weekStart));
            });
        }

        [HttpPost]
        [Route("api/Issue/Save")]
        public IHttpActionResult SaveIssue([FromBody]AllIssueDetail allIssueDetail)
        {
            return Execute(() =>
            {
                return Ok(_issueService.SaveIssue(allIssueDetail.punchIssue, allIssueDetail.scheduleEntries, allIssueDetail.userId, allIssueDetail.weekStart));
            });
        }

        [HttpPost]
        [Route("api/Issue/GetScheduleEntriesbyEmployee")]
        public IHttpActionResult GetScheduleEntriesbyEmployee([FromBody] List<ScheduleEntry> ScheduleEntries, int EmployeeId, string selectedWeekStart)
        {
            return Execute(() =>
            {
                return Ok(_issueService.GetScheduleEntriesbyEmployee(ScheduleEntries, EmployeeId, selectedWeekStart));
            });
        }

        [HttpGet]
        [Route("api/Issue/DeviationType")]
        public IHttpActionResult GetDeviationTypes()
        {
            return Execute(() =>
            {
                return Ok(_issueService.GetDeviationTypes());
            });
        }

        [HttpGet]
        [Route("api/Issue/Categories/{shiftTypeId}")]
        public IHttpActionResult GetIssueCategories(int shiftTypeId)
        {
            return Execute(() =>
            {
                return Ok(_issueService.GetIssueCategories(shiftTypeId));
            });
        }

        [HttpGet]
        [Route("api/Issue/NotificationType")]
        public IHttpActionResult GetNotificationTypes()
        {
            return Execute(() =>
            {
                return Ok(_issueService.GetNotificationTypes());
            });
        }

        [HttpGet]
        [Route("api/Issue/{IssueId}")]
        public IHttpActionResult GetIssueById(int IssueId)
        {
            // IssueId comes from the route and is not range-checked, unlike the ids in GetIssues
            // and GetIssuesForReport.
            return Execute(() => {
                return Ok(_issueService.GetIssueById(IssueId));
            });
        }

        [HttpGet]
        [Route("api/Issue/IssueReason/{IssueCategoryId}")]
        public IHttpActionResult GetIssueReasonsByIssueCategoryId(int issueCategoryId)
        {
            return Execute(() =>
            {
                return Ok(_issueService.GetIssueReasonsByIssueCategoryId(issueCategoryId));
            });
        }

        [HttpGet]
        [Route("api/Issue/LoadScheduleEntries")]
        public IHttpActionResult LoadScheduleEntries(int departmentId, DateTime startDate)
        {
            return Execute(() =>
            {
                return Ok(_issueService.LoadScheduleEntries(departmentId, startDate));
            });
        }

        [HttpPost]
        [Route("api/Issue/SaveScheduleEntries")]
        public IHttpActionResult SaveScheduleEntries([FromBody]ScheduleEntryDetail scheduleEntryDetail)
        {
            // Checked before Execute because the three fields below are read from it; a null body
            // throws NullReferenceException explicitly.
            if (scheduleEntryDetail == null)
                throw new NullReferenceException("ScheduleEntryDetail should not be null");
            return Execute(() =>
            {
                return Ok(_issueService.SaveScheduleEntries(scheduleEntryDetail.ScheduleEntries, scheduleEntryDetail.DepartmentId, scheduleEntryDetail.WeekStart));
            });
        }

        [HttpGet]
        [Route("api/Issue/GetAllWeekList")]
        public IHttpActionResult GetAllWeekList()
        {
            return Execute(() =>
            {
                return Ok(_issueService.GetAllWeekList());
            });
        }

        [HttpGet]
        [Route("api/Issue/GetWorkingWeekList")]
        public IHttpActionResult GetWorkingWeekList(DateTime ScheduleStart)
        {
            return Execute(() =>
            {
                return Ok(_issueService.GetWorkingWeekList(ScheduleStart));
            });
        }

        [HttpGet]
        [Route("api/Issue/GetIssueHistory")]
        public IHttpActionResult GetIssueHistory(DateTime startDate, DateTime endDate, int EmployeeId)
        {
            return Execute(() =>
            {
                return Ok(_issueService.GetIssueHistory(startDate, endDate, EmployeeId));
            });
        }
        
        [HttpGet]
        [Route("api/Issue/GetLastScheduleDeviationId")]
        public IHttpActionResult GetLastScheduleDeviationId()
        {
            return Execute(() =>
            {
                return Ok(_issueService.GetLastScheduleDeviationId());
            });
        }
    }
}
