/*
 * Exposes the schedule proposal workflow over HTTP. It covers reading proposed and approved
 * entries for a template and week, duplicating and clearing weeks, and assigning or removing
 * employees. It also handles submitting, approving or rejecting proposals, and reading or saving
 * history and logs. Most actions check their arguments and throw before any service call when a
 * check fails; every action then passes its call to one ScheduleProposalService through
 * BaseController.Execute, wrapping the service result in Ok. The service sits on a repository
 * built over one HRMSEntities context, and the email repository shares that same context.
 */
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Abstraction.ScheduleProposal;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace MelnoLio.Web.Controllers
{   
    /// <summary>
    /// Applied at class level, so the filter covers every action below and none of them repeats it.
    /// </summary>
    [JwtAuthentication]
    public class ScheduleProposalController : BaseController
    {
        /// <summary>
        /// Built once by the constructor and used by every action; readonly, so it cannot be
        /// replaced after construction.
        /// </summary>
        private readonly ScheduleProposalService _scheduleProposalService;

        public ScheduleProposalController()
        {
            // Web API creates a controller per request, so each request gets its own context, and
            // all the repositories built below share it.
            var dbContext = new HRMSEntities();
            var templateRepository = new TemplateRepository(dbContext);
            var iTemplateService = new TemplateService(templateRepository);
            var emailRepository = new EmailRepository(dbContext);
            EmailService emailService = new EmailService(iTemplateService, emailRepository);
            // The email service is composed first because the proposal repository takes it as a
            // constructor argument alongside the context.
            var scheduleProposalRepository = new ScheduleProposalRepository(dbContext, emailService);
            _scheduleProposalService = new ScheduleProposalService(scheduleProposalRepository);
        }

        [HttpGet]
        [Route("api/scheduleproposal/templatewise")]
        public IHttpActionResult GetProposedScheduleEntry(int templateId, string selectedWeekStart, bool isApproved)
        {
            // Zero and negative ids are refused before Execute is reached, so this exception
            // leaves the action directly rather than from inside the delegate; selectedWeekStart
            // and isApproved are passed through unchecked, including a null week start.
            if (templateId <= 0)
            {
                throw new KeyNotFoundException("TemplateId should not be less than equal to 0.");
            }

            // The service call is wrapped in a lambda handed to BaseController.Execute, and what
            // Execute returns is the action's result.
            return Execute(() => Ok(_scheduleProposalService.GetProposedScheduleEntry(templateId, selectedWeekStart, isApproved)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/approved/{templateId}")]
        public IHttpActionResult GetApprovedScheduleEntry(int templateId)
        {
            if (templateId <= 0)
            {
                throw new KeyNotFoundException("TemplateId should not be less than equal to 0.");
            }

            // templateId comes from the {templateId} route segment, e.g.
            // api/scheduleproposal/approved/7 binds 7.
            return Execute(() => Ok(_scheduleProposalService.GetApprovedScheduleEntry(templateId)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/duplicate")]
        public IHttpActionResult DuplicateSchedule([FromBody]DuplicateWeek duplicateWeek)
        {
            // Only the body object itself is checked.
            if (duplicateWeek == null)
            {
                throw new KeyNotFoundException("Duplicate week details should not be null");
            }

            // The duplicateWeekStart, approvedWeekStart and userID fields are unpacked here and
            // passed unchecked, so null strings or a zero user id reach the service.
            return Execute(() => Ok(_scheduleProposalService.DuplicateSchedule(duplicateWeek.duplicateWeekStart, duplicateWeek.approvedWeekStart, duplicateWeek.userID)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/assignEmployees")]
        public IHttpActionResult AssignEmployeesToSchedule([FromBody]Abstraction.ScheduleProposal.ProposedScheduleEntry[] scheduleEntryList)
        {
            // Rejects a missing body and an empty array alike, so the service always receives at
            // least one entry.
            if (scheduleEntryList == null || (scheduleEntryList != null && scheduleEntryList.Length == 0))
            {
                throw new Exception("Invalid Schedule details");
            }

            return Execute(() => Ok(_scheduleProposalService.AssignEmployeesToSchedule(scheduleEntryList)));
        }

        [HttpGet]
        [Route("api/approveproposal/workingweeks")]
        public IHttpActionResult WorkingWeeksForScheduleApproval(int departmentId)
        {
            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            return Execute(() => Ok(_scheduleProposalService.WorkingWeeksForScheduleApproval(departmentId)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/submitSchedule")]
        public IHttpActionResult SubmitSchedule([FromBody]Abstraction.ScheduleProposal.ApprovalQueue approvalQueue)
        {
            // Only a null body is refused; the fields inside the approval queue are left for the
            // service.
            if (approvalQueue == null)
            {
                throw new Exception("Invalid Approval details");
            }

            return Execute(() => Ok(_scheduleProposalService.SubmitSchedule(approvalQueue)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/IsScheduleApproved")]
        public IHttpActionResult IsScheduleApproved(string selectedWeekStart, int departmentId, int templateId)
        {
            // Checks run department, then template, then week start. A request with departmentId=0
            // and templateId=0 therefore reports the department. An empty selectedWeekStart
            // passes, because only null is refused.
            if (departmentId <= 0)
            {
                throw new Exception("Invalid Department Id");
            }
            if (templateId <= 0)
            {
                throw new Exception("Invalid Template Id");
            }
            if (selectedWeekStart == null)
            {
                throw new Exception("Invalid Week Start");
            }

            return Execute(() => Ok(_scheduleProposalService.IsScheduleApproved(selectedWeekStart, departmentId, templateId)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/ApproveSchedule")]
        public IHttpActionResult ApproveProposedSchedule([FromBody]Abstraction.ScheduleProposal.ApprovalScheduleEntry approvalScheduleEntry)
        {
            // ArgumentNullException carries the parameter name, unlike the plain Exception used by
            // the entry-list actions.
            if (approvalScheduleEntry == null)
            {
                throw new ArgumentNullException(nameof(approvalScheduleEntry), "ApprovalScheduleEntry should not be null");
            }

            return Execute(() => Ok(_scheduleProposalService.ApproveProposedSchedule(approvalScheduleEntry)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/RejectSchedule")]
        public IHttpActionResult RejectProposedSchedule([FromBody]Abstraction.ScheduleProposal.ApprovalScheduleEntry approvalScheduleEntry)
        {
            // Takes the same body type and the same null check as ApproveProposedSchedule; only
            // the service method called differs.
            if (approvalScheduleEntry == null)
            {
                throw new ArgumentNullException(nameof(approvalScheduleEntry), "ApprovalScheduleEntry should not be null");
            }

            return Execute(() => Ok(_scheduleProposalService.RejectProposedSchedule(approvalScheduleEntry)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/IsScheduleProposed")]
        public IHttpActionResult IsScheduleProposed(string selectedWeekStart, int departmentId, int templateId)
        {
            // Same three checks, in the same order, as IsScheduleApproved.
            if (departmentId <= 0)
            {
                throw new Exception("Invalid Department Id");
            }
            if (templateId <= 0)
            {
                throw new Exception("Invalid Template Id");
            }
            if (selectedWeekStart == null)
            {
                throw new Exception("Invalid Week Start");
            }
            return Execute(() => Ok(_scheduleProposalService.IsScheduleProposed(selectedWeekStart, departmentId, templateId)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/GetScheduleHistory/{templateId}")]
        public IHttpActionResult GetScheduleHistory(int templateId)
        {
            // templateId comes from the route segment and must be positive.
            if (templateId <= 0)
            {
                throw new Exception("Invalid Template Id");
            }
            return Execute(() => Ok(_scheduleProposalService.GetScheduleHistory(templateId)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/SaveScheduleHistory")]
        public IHttpActionResult SaveScheduleHistory([FromBody]Abstraction.ScheduleProposal.ScheduleHistory[] scheduleHistory)
        {
            // Null is refused, but an empty array is passed on, unlike the entry-list actions that
            // also reject length 0.
            if (scheduleHistory == null)
            {
                throw new ArgumentNullException(nameof(scheduleHistory), "ScheduleHistory should not be null.");
            }
            return Execute(() => Ok(_scheduleProposalService.SaveScheduleHistory(scheduleHistory)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/VerifyScheduleForEmployees")]
        public IHttpActionResult VerifyScheduleForEmployees([FromBody]Abstraction.ScheduleProposal.ProposedScheduleEntry[] scheduleEntryList)
        {
            // Same null-or-empty rule as AssignEmployeesToSchedule.
            if (scheduleEntryList == null || (scheduleEntryList != null && scheduleEntryList.Length == 0))
            {
                throw new Exception("Invalid Schedule details");
            }
            return Execute(() => Ok(_scheduleProposalService.VerifyScheduleForEmployees(scheduleEntryList)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/GetEmployeeScheduled")]
        public IHttpActionResult GetEmployeeScheduled(int employeeid, string startDate, string endDate)
        {
            // No argument checks: employeeid and both date strings go straight to the service,
            // with the dates left as text.
            return Execute(() => Ok(_scheduleProposalService.GetEmployeeScheduled(employeeid, startDate, endDate)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/RemoveEmployeeScheduled")]
        public IHttpActionResult RemoveEmployeeScheduled([FromBody]Abstraction.ScheduleProposal.ProposedScheduleEntry[] scheduleEntryList)
        {
            // Same null-or-empty rule as the other entry-list actions.
            if (scheduleEntryList == null || (scheduleEntryList != null && scheduleEntryList.Length == 0))
            {
                throw new Exception("Invalid Schedule details");
            }
            return Execute(() => Ok(_scheduleProposalService.RemoveEmployeeScheduled(scheduleEntryList)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/GetScheduleLog/{templateId}")]
        public IHttpActionResult GetScheduleLog(int templateId)
        {
            if (templateId <= 0)
            {
                throw new Exception("Invalid Template Id");
            }
            return Execute(() => Ok(_scheduleProposalService.GetScheduleLog(templateId)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/SaveScheduleLog")]
        public IHttpActionResult SaveScheduleLog([FromBody]Abstraction.ScheduleProposal.ScheduleLog[] scheduleLog)
        {
            // As with SaveScheduleHistory, only null is refused, so an empty log array reaches the
            // service.
            if (scheduleLog == null)
            {
                throw new ArgumentNullException(nameof(scheduleLog), "ScheduleLog should not be null.");
            }
            return Execute(() => Ok(_scheduleProposalService.SaveScheduleLog(scheduleLog)));
        }

        [HttpPost]
        [Route("api/scheduleproposal/ApproveScheduleDirectly")]
        public IHttpActionResult ApproveScheduleDirectly([FromBody]Abstraction.ScheduleProposal.ProposedScheduleEntry[] scheduleEntryList, string selectedWeekStart, int templateId, int departmentId)
        {
            // The entry list comes from the body, while selectedWeekStart, templateId and
            // departmentId bind from the query string; only the list is validated.
            if (scheduleEntryList == null || (scheduleEntryList != null && scheduleEntryList.Length == 0))
            {
                throw new Exception("Invalid Schedule details");
            }
            return Execute(() => Ok(_scheduleProposalService.ApproveScheduleDirectly(scheduleEntryList, selectedWeekStart, templateId, departmentId)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/DuplicateApprovedSchedule")]
        public IHttpActionResult DuplicateApprovedSchedule(string selectedWeekStart, string selectedDuplicateWeekStart, int templateId, int departmentId, int userID)
        {
            // Mapped to GET. All five arguments bind from the query string and none is checked
            // here.
            return Execute(() => Ok(_scheduleProposalService.DuplicateApprovedSchedule(selectedWeekStart, selectedDuplicateWeekStart, templateId, departmentId, userID)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/ClearSchedule")]
        public IHttpActionResult ClearSchedule(string selectedWeekStart, int templateId, int departmentId, int userID)
        {
            // Mapped to GET. All four arguments come from the query string and reach the service
            // unchecked.
            return Execute(() => Ok(_scheduleProposalService.ClearSchedule(selectedWeekStart, templateId, departmentId, userID)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/CheckForEmptyShifts")]
        public IHttpActionResult CheckForEmptyShifts(string selectedWeekStart, int templateId)
        {
            // Neither argument is checked, so a null week start or templateId 0 reaches the
            // service.
            return Execute(() => Ok(_scheduleProposalService.CheckForEmptyShifts(selectedWeekStart, templateId)));
        }

        [HttpGet]
        [Route("api/scheduleproposal/GetLaborViolationList/{userId}")]
        public IHttpActionResult GetLaborViolationList(int userId)
        {
            // userId comes from the route segment and must be positive.
            if (userId <= 0)
            {
                throw new Exception("Invalid User Id");
            }
            return Execute(() => Ok(_scheduleProposalService.GetLaborViolationList(userId)));
        }
    }
}
