/*
 * Data-access contract for proposing, approving and tracking weekly schedules built from
 * templates. Reads return lists of this namespace's interfaces. Writes take concrete
 * ProposedScheduleEntry arrays, ApprovalQueue, ApprovalScheduleEntry, ScheduleHistory or
 * ScheduleLog objects and return a Boolean. Weeks travel as strings such as selectedWeekStart, so
 * callers and implementations must share one text format. SubmitSchedule, IsScheduleApproved and
 * IsScheduleProposed appear here but not in IScheduleProposalService.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public interface IScheduleProposalRepository
    {
        List<IProposedScheduleEntry> GetProposedScheduleEntry(int templateId, string selectedWeekStart, bool isApproved);

        List<IApprovalScheduleEntry> GetApprovedScheduleEntry(int templateId);

        /// <summary>
        /// Takes two week strings and a user only, while DuplicateApprovedSchedule also takes a
        /// template and a department.
        /// </summary>
        Boolean DuplicateSchedule(string selectedWeekStart, string selectedDuplicateWeekStart, int userID);

        Boolean AssignEmployeesToSchedule(ProposedScheduleEntry[] scheduleEntryList);

        List<IApprovalQueue> WorkingWeeksForScheduleApproval(int departmentId);

        Boolean SubmitSchedule(ApprovalQueue approvalQueue);

        Boolean IsScheduleApproved(string selectedWeekStart, int departmentId, int templateId);

        Boolean ApproveProposedSchedule(ApprovalScheduleEntry approvalScheduleEntry);

        Boolean RejectProposedSchedule(ApprovalScheduleEntry approvalScheduleEntry);

        Boolean IsScheduleProposed(string selectedWeekStart, int departmentId, int templateId);

        List<IScheduleHistory> GetScheduleHistory(int templateId);

        Boolean SaveScheduleHistory(ScheduleHistory[] scheduleHistory);

        /// <summary>
        /// Checks, like CheckForEmptyShifts and GetLaborViolationList, report their findings as
        /// IScheduleHistory lists rather than as a dedicated type.
        /// </summary>
        List<IScheduleHistory> VerifyScheduleForEmployees(ProposedScheduleEntry[] scheduleEntryList);

        List<IScheduleLog> GetScheduleLog(int templateId);

        Boolean SaveScheduleLog(ScheduleLog[] scheduleLog);

        Boolean ApproveScheduleDirectly(ProposedScheduleEntry[] scheduleEntryList, string selectedWeekStart, int templateId, int departmentId);

        Boolean DuplicateApprovedSchedule(string selectedWeekStart, string selectedDuplicateWeekStart, int templateId, int departmentId, int userID);

        Boolean ClearSchedule(string selectedWeekStart, int templateId, int departmentId, int userID);

        List<IScheduleHistory> CheckForEmptyShifts(string selectedWeekStart, int templateId);

        List<IScheduleHistory> GetLaborViolationList(int userId);

        List<IProposedScheduleEntry> GetEmployeeScheduled(int employeeid, string startDate, string endDate);

        /// <summary>
        /// Takes the same concrete array type as AssignEmployeesToSchedule.
        /// </summary>
        Boolean RemoveEmployeeScheduled(ProposedScheduleEntry[] scheduleEntryList);
    }
}
