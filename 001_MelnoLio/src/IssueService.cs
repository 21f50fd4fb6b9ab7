/*
 * Exposes punch issues, deviation types, issue categories and reasons, schedule entries, week
 * lists and issue history by forwarding each call to the injected IIssueRepository and returning
 * its result unchanged. No method validates or transforms its arguments, so any checking of ids,
 * dates or week strings is left to the repository. The constructor-supplied repository is the only
 * state, and this class imposes no call order.
 */
namespace MelnoLio {

    using MelnoLio.Abstraction.Issue;
    using System;
    using System.Collections.Generic;

    public class IssueService : IIssueService {

        /// <summary>
        /// Set once in the constructor; every method depends on it being non-null.
        /// </summary>
        private IIssueRepository _repository;

        public IssueService(IIssueRepository repository) {
            this._repository = repository;
        }

        public List<IPunchIssueSummary> GetIssues(int userId) {
            return this._repository.GetIssues(userId);
        }

        public List<IPunchIssueSummary> GetIssuesForReport(int userId, int departmentid) {
            return this._repository.GetIssuesForReport(userId, departmentid);
        }

        /// <summary>
        /// Takes the caller's own schedule entries plus an employee id and week start, and returns
        /// a List&lt;ScheduleEntry&gt;; the week start here is a string, whereas
        /// LoadScheduleEntries takes a DateTime.
        /// </summary>
        public List<ScheduleEntry> GetScheduleEntriesbyEmployee(List<ScheduleEntry> ScheduleEntries, int EmployeeId, string selectedWeekStart) {
            return this._repository.GetScheduleEntriesbyEmployee(ScheduleEntries, EmployeeId, selectedWeekStart);
        }

        /// <summary>
        /// Always files a new issue, whatever PunchIssueId is sent; SaveIssue is the update.
        /// </summary>
        public bool AddPunchIssue(IPunchIssue punchIssue, List<ScheduleEntry> scheduleEntries, int userId, string selectedWeekStart) {
            return this._repository.AddPunchIssue(punchIssue, scheduleEntries, userId, selectedWeekStart);
        }

        /// <summary>
        /// Takes the same arguments as AddPunchIssue, with the week string named weekStart, and
        /// returns the repository's boolean as is.
        /// </summary>
        public bool SaveIssue(IPunchIssue punchIssue, List<ScheduleEntry> scheduleEntries, int userId, string weekStart) {
            return this._repository.SaveIssue(punchIssue, scheduleEntries, userId, weekStart);

        }

        public List<IScheduleDeviationType> GetDeviationTypes() {
            return this._repository.GetDeviationTypes();
        }

        public List<IIssueCategory> GetIssueCategories(int shiftTypeId) {
            return this._repository.GetIssueCategories(shiftTypeId);
        }

        public List<INotificationType> GetNotificationTypes() {
            return this._repository.GetNotificationTypes();
        }

        public IPunchIssue GetIssueById(int issueId) {
            return this._repository.GetIssueById(issueId);
        }

        public List<IIssueReason> GetIssueReasonsByIssueCategoryId(int issueCategoryId) {
            return this._repository.GetIssueReasonsByIssueCategoryId(issueCategoryId);
        }

        /// <summary>
        /// Returns IScheduleEntry interfaces, while SaveScheduleEntries below takes concrete
        /// ScheduleEntry objects, so a caller needs concrete entries to save them back.
        /// </summary>
        public List<IScheduleEntry> LoadScheduleEntries(int departmentId, DateTime startDate) {
            return this._repository.LoadScheduleEntries(departmentId, startDate);
        }

        public bool SaveScheduleEntries(List<ScheduleEntry> scheduleEntries, int departmentId, DateTime weekStart) {
            return this._repository.SaveScheduleEntries(scheduleEntries, departmentId, weekStart);
        }


        public List<IWeekEntry> GetAllWeekList() {
            return this._repository.GetAllWeekList();
        }

        /// <summary>
        /// GetWorkingWeekList and GetThreeWeekList take the same DateTime start and return the same
        /// IWeekEntry type; which weeks each yields is decided by the repository.
        /// </summary>
        public List<IWeekEntry> GetWorkingWeekList(DateTime ScheduleStart) {
            return this._repository.GetWorkingWeekList(ScheduleStart);
        }

        /// <summary>
        /// The date range and employee id are forwarded without checking that startDate precedes
        /// endDate.
        /// </summary>
        public List<IssueHistoryItem> GetIssueHistory(DateTime startDate, DateTime endDate, int EmployeeId) {
            return this._repository.GetIssueHistory(startDate, endDate, EmployeeId);
        }

        public int GetLastScheduleDeviationId() {
            return this._repository.GetLastScheduleDeviationId();
        }

        public List<IWeekEntry> GetThreeWeekList(DateTime ScheduleStart) {
            return this._repository.GetThreeWeekList(ScheduleStart);
        }

    }
}
