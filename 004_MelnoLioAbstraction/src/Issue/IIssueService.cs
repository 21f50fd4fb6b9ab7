/*
 * Service contract for punch issues and schedules. It has most of IIssueRepository's members with
 * the same signatures, but lacks GetIssuesForReport, GetWorkingWeekList and GetThreeWeekList.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace MelnoLio.Abstraction.Issue
{
    public interface IIssueService
    {
        List<IPunchIssueSummary> GetIssues(int userId);

        bool AddPunchIssue(IPunchIssue punchIssue, List<ScheduleEntry> scheduleEntries, int userId, string selectedWeekStart);
        bool SaveIssue(IPunchIssue punchIssue, List<ScheduleEntry> scheduleEntries, int userId, string weekStart);
        /// <summary>
        /// Works from a supplied list of entries, an employee id and a week start, and returns a
        /// list of the same type.
        /// </summary>
        List<ScheduleEntry> GetScheduleEntriesbyEmployee(List<ScheduleEntry> ScheduleEntries, int EmployeeId, string selectedWeekStart);
        List<IScheduleDeviationType> GetDeviationTypes();
        List<IIssueCategory> GetIssueCategories(int shiftTypeId);
        List<INotificationType> GetNotificationTypes();
        IPunchIssue GetIssueById(int issueId);
        List<IIssueReason> GetIssueReasonsByIssueCategoryId(int issueCategoryId);
        /// <summary>
        /// Loading returns IScheduleEntry items, while saving takes concrete ScheduleEntry items.
        /// </summary>
        List<IScheduleEntry> LoadScheduleEntries(int departmentId, DateTime startDate);
        bool SaveScheduleEntries(List<ScheduleEntry> scheduleEntries, int departmentId, DateTime weekStart);
        List<IWeekEntry> GetAllWeekList();
        List<IssueHistoryItem> GetIssueHistory(DateTime startDate, DateTime endDate, int EmployeeId);
        int GetLastScheduleDeviationId();
    }
}
