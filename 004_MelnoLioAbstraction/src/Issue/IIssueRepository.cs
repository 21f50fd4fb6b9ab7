/*
 * Data-access contract for punch issues and schedules. It lists issues by user or for a report,
 * adds and saves an issue with its schedule entries, and looks up categories, reasons, deviation
 * types and notification types. It also loads and saves a department's weekly schedule and returns
 * week lists and issue history.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace MelnoLio.Abstraction.Issue
{
    public interface IIssueRepository
    {
        List<IPunchIssueSummary> GetIssues(int userId);
        List<IPunchIssueSummary> GetIssuesForReport(int userId, int departmentid);

        /// <summary>
        /// AddPunchIssue and SaveIssue share one signature. Both take the week start as a string,
        /// while the schedule calls take a DateTime.
        /// </summary>
        bool AddPunchIssue(IPunchIssue punchIssue, List<ScheduleEntry> scheduleEntries, int userId, string selectedWeekStart);
        bool SaveIssue(IPunchIssue punchIssue, List<ScheduleEntry> scheduleEntries, int userId, string weekStart);
        List<ScheduleEntry> GetScheduleEntriesbyEmployee(List<ScheduleEntry> ScheduleEntries, int EmployeeId, string selectedWeekStart);
        List<IScheduleDeviationType> GetDeviationTypes();
        List<IIssueCategory> GetIssueCategories(int shiftTypeId);
        List<INotificationType> GetNotificationTypes();
        IPunchIssue GetIssueById(int issueId);
        List<IIssueReason> GetIssueReasonsByIssueCategoryId(int issueCategoryId);
        List<IScheduleEntry> LoadScheduleEntries(int departmentId, DateTime startDate);
        bool SaveScheduleEntries(List<ScheduleEntry> scheduleEntries, int departmentId, DateTime weekStart);
        List<IWeekEntry> GetAllWeekList();
        List<IWeekEntry> GetWorkingWeekList(DateTime ScheduleStart);
        List<IssueHistoryItem> GetIssueHistory(DateTime startDate, DateTime endDate, int EmployeeId);
        int GetLastScheduleDeviationId();
        List<IWeekEntry> GetThreeWeekList(DateTime ScheduleStart);
    }
}
