/*
 * Service-level schedule-proposal contract whose members match IScheduleProposalRepository methods
 * with identical signatures. SubmitSchedule, IsScheduleApproved and IsScheduleProposed are absent,
 * so submission and the two status checks cannot be reached through this interface.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.ScheduleProposal
{
    public interface IScheduleProposalService
    {
        List<IProposedScheduleEntry> GetProposedScheduleEntry(int templateId, string selectedWeekStart, bool isApproved);

        List<IApprovalScheduleEntry> GetApprovedScheduleEntry(int templateId);

        Boolean DuplicateSchedule(string selectedWeekStart, string selectedDuplicateWeekStart, int userID);

        Boolean AssignEmployeesToSchedule(ProposedScheduleEntry[] scheduleEntryList);

        List<IApprovalQueue> WorkingWeeksForScheduleApproval(int departmentId);

        /// <summary>
        /// Approve and reject take the same ApprovalScheduleEntry type, and a Boolean is the only
        /// result.
        /// </summary>
        Boolean ApproveProposedSchedule(ApprovalScheduleEntry approvalScheduleEntry);

        Boolean RejectProposedSchedule(ApprovalScheduleEntry approvalScheduleEntry);

        List<IScheduleHistory> GetScheduleHistory(int templateId);

        Boolean SaveScheduleHistory(ScheduleHistory[] scheduleHistory);

        List<IScheduleHistory> VerifyScheduleForEmployees(ProposedScheduleEntry[] scheduleEntryList);

        /// <summary>
        /// Start and end dates arrive as strings beside an int employee ID. The entries returned
        /// are the interface type, while RemoveEmployeeScheduled takes the concrete array.
        /// </summary>
        List<IProposedScheduleEntry> GetEmployeeScheduled(int employeeid, string startDate, string endDate);

        Boolean RemoveEmployeeScheduled(ProposedScheduleEntry[] scheduleEntryList);

        List<IScheduleLog> GetScheduleLog(int templateId);

        Boolean SaveScheduleLog(ScheduleLog[] scheduleLog);

        Boolean ApproveScheduleDirectly(ProposedScheduleEntry[] scheduleEntryList, string selectedWeekStart, int templateId, int departmentId);

        Boolean DuplicateApprovedSchedule(string selectedWeekStart, string selectedDuplicateWeekStart, int templateId, int departmentId, int userID);

        Boolean ClearSchedule(string selectedWeekStart, int templateId, int departmentId, int userID);

        List<IScheduleHistory> CheckForEmptyShifts(string selectedWeekStart, int templateId);

        /// <summary>
        /// Filters by a user ID, not by template or department.
        /// </summary>
        List<IScheduleHistory> GetLaborViolationList(int userId);
    }
}
