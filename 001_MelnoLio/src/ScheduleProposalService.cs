/*
 * Manages proposed schedules through the injected IScheduleProposalRepository: fetching,
 * assigning, duplicating, clearing, submitting, approving and rejecting them, plus schedule
 * history and log records. Two calls validate before persisting: AssignEmployeesToSchedule runs
 * ScheduleProposalValidator over each entry, and SubmitSchedule runs ApprovalQueueValidator on the
 * queue item. All other methods hand their arguments straight to the repository and return its
 * result. The two static validators are shared by all instances, and the repository is the only
 * per-instance state.
 */
namespace MelnoLio {
    using MelnoLio.Abstraction.ScheduleProposal;
    using MelnoLio.Validator;
    using System.Collections.Generic;


    public class ScheduleProposalService : IScheduleProposalService {

        private readonly IScheduleProposalRepository _scheduleProposalRepository;
        /// <summary>
        /// Static, so it is created once on first use of the class and reused by every instance and
        /// call; used only by AssignEmployeesToSchedule.
        /// </summary>
        private static ScheduleProposalValidator ScheduleProposalValidator { get; } = new ScheduleProposalValidator();

        /// <summary>
        /// Also static and shared; used only by SubmitSchedule.
        /// </summary>
        private static ApprovalQueueValidator ApprovalQueueValidator { get; } = new ApprovalQueueValidator();

        public ScheduleProposalService(IScheduleProposalRepository scheduleProposalRepository) {

            this._scheduleProposalRepository = scheduleProposalRepository;
        }

        public List<IProposedScheduleEntry> GetProposedScheduleEntry(int templateId, string selectedWeekStart, bool isApproved) {
            return this._scheduleProposalRepository.GetProposedScheduleEntry(templateId, selectedWeekStart, isApproved);
        }

        public List<IApprovalScheduleEntry> GetApprovedScheduleEntry(int templateId) {
            return this._scheduleProposalRepository.GetApprovedScheduleEntry(templateId);
        }

        public bool DuplicateSchedule(string selectedWeekStart, string selectedDuplicateWeekStart, int userID) {
            return this._scheduleProposalRepository.DuplicateSchedule(selectedWeekStart, selectedDuplicateWeekStart, userID);
        }

        /// <summary>
        /// Every entry is validated in array order before anything is sent, so the repository gets
        /// the whole array only after each entry has gone through the validator. A null array
        /// throws at the foreach, and an empty array skips validation and is still passed on.
        /// </summary>
        public bool AssignEmployeesToSchedule(ProposedScheduleEntry[] scheduleEntryList) {

            foreach (ProposedScheduleEntry proposedScheduleEntry in scheduleEntryList) {
                ScheduleProposalValidator.IsValid(proposedScheduleEntry);
            }

            return this._scheduleProposalRepository.AssignEmployeesToSchedule(scheduleEntryList);
        }

        public List<IApprovalQueue> WorkingWeeksForScheduleApproval(int departmentId) {
            return this._scheduleProposalRepository.WorkingWeeksForScheduleApproval(departmentId);
        }

        public bool SubmitSchedule(ApprovalQueue approvalQueue) {

            // Only the queue item as a whole is validated before the repository call.
            ApprovalQueueValidator.IsValid(approvalQueue);

            return this._scheduleProposalRepository.SubmitSchedule(approvalQueue);
        }

        public bool IsScheduleApproved(string selectedWeekStart, int departmentId, int templateId) {
            return this._scheduleProposalRepository.IsScheduleApproved(selectedWeekStart, departmentId, templateId);
        }

        /// <summary>
        /// Approval and rejection take the same ApprovalScheduleEntry and, unlike submission, run
        /// no validator here.
        /// </summary>
        public bool ApproveProposedSchedule(ApprovalScheduleEntry approvalScheduleEntry) {
            return this._scheduleProposalRepository.ApproveProposedSchedule(approvalScheduleEntry);
        }
        public bool RejectProposedSchedule(ApprovalScheduleEntry approvalScheduleEntry) {
            return this._scheduleProposalRepository.RejectProposedSchedule(approvalScheduleEntry);
        }

        public bool IsScheduleProposed(string selectedWeekStart, int departmentId, int templateId) {
            return this._scheduleProposalRepository.IsScheduleProposed(selectedWeekStart, departmentId, templateId);
        }

        public List<IScheduleHistory> GetScheduleHistory(int templateId) {
            return this._scheduleProposalRepository.GetScheduleHistory(templateId);
        }

        public bool SaveScheduleHistory(ScheduleHistory[] scheduleHistory) {
            return this._scheduleProposalRepository.SaveScheduleHistory(scheduleHistory);
        }

        /// <summary>
        /// Takes the same entry array as AssignEmployeesToSchedule but runs no validator before the
        /// repository call.
        /// </summary>
        public List<IScheduleHistory> VerifyScheduleForEmployees(ProposedScheduleEntry[] scheduleEntryList) {
            return this._scheduleProposalRepository.VerifyScheduleForEmployees(scheduleEntryList);
        }

        public List<IProposedScheduleEntry> GetEmployeeScheduled(int employeeid, string startDate, string endDate) {
            return this._scheduleProposalRepository.GetEmployeeScheduled(employeeid, startDate, endDate);
        }

        /// <summary>
        /// Removal also takes an entry array and forwards it without per-entry validation.
        /// </summary>
        public bool RemoveEmployeeScheduled(ProposedScheduleEntry[] scheduleEntryList) {
            return this._scheduleProposalRepository.RemoveEmployeeScheduled(scheduleEntryList);
        }

        public List<IScheduleLog> GetScheduleLog(int templateId) {
            return this._scheduleProposalRepository.GetScheduleLog(templateId);
        }

        public bool SaveScheduleLog(ScheduleLog[] scheduleLog) {
            return this._scheduleProposalRepository.SaveScheduleLog(scheduleLog);
        }


        /// <summary>
        /// Takes the entries together with week, template and department, and skips the per-entry
        /// validation AssignEmployeesToSchedule applies.
        /// </summary>
        public bool ApproveScheduleDirectly(ProposedScheduleEntry[] scheduleEntryList, string selectedWeekStart, int templateId, int departmentId) {
            return this._scheduleProposalRepository.ApproveScheduleDirectly(scheduleEntryList, selectedWeekStart, templateId, departmentId);
        }

        /// <summary>
        /// Unlike DuplicateSchedule, this needs the template and department ids as well as both
        /// week strings and the user id.
        /// </summary>
        public bool DuplicateApprovedSchedule(string selectedWeekStart, string selectedDuplicateWeekStart, int templateId, int departmentId, int userID) {
            return this._scheduleProposalRepository.DuplicateApprovedSchedule(selectedWeekStart, selectedDuplicateWeekStart, templateId, departmentId, userID);
        }

        /// <summary>
        /// The week, template, department and user id are forwarded unchecked, and the repository's
        /// boolean is returned.
        /// </summary>
        public bool ClearSchedule(string selectedWeekStart, int templateId, int departmentId, int userID) {
            return this._scheduleProposalRepository.ClearSchedule(selectedWeekStart, templateId, departmentId, userID);
        }

        /// <summary>
        /// Returns IScheduleHistory items, the same type as GetScheduleHistory and
        /// VerifyScheduleForEmployees, for the given week and template.
        /// </summary>
        public List<IScheduleHistory> CheckForEmptyShifts(string selectedWeekStart, int templateId) {
            return this._scheduleProposalRepository.CheckForEmptyShifts(selectedWeekStart, templateId);
        }

        public List<IScheduleHistory> GetLaborViolationList(int userId) {
            return this._scheduleProposalRepository.GetLaborViolationList(userId);
        }


    }
}
