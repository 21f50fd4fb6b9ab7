/*
 * Serves report data for departments, shifts, hours, overtime, punches, alerts, equipment, roll
 * calls and schedule previews by forwarding every call to the injected IReportsRepository. No
 * method filters, sorts or validates; each returns the repository's list or flag unchanged. The
 * readonly repository is the only state, so the methods are independent of each other and can be
 * called in any order.
 */
namespace MelnoLio {

    using MelnoLio.Abstraction.Reports;
    using MelnoLio.Abstraction.ScheduleProposal;
    using System;
    using System.Collections.Generic;

    public class ReportsService : IReportService {
        /// <summary>
        /// readonly and set only by the constructor, so every report reads from the same
        /// repository.
        /// </summary>
        private readonly IReportsRepository _reportsRepository;

        public ReportsService(IReportsRepository reportsRepository) {
            this._reportsRepository = reportsRepository;
        }

        public List<IEmployeesByDepartmentReport> GetEmployeesByDepartment(int departmentId) {
            return this._reportsRepository.GetEmployeesByDepartment(departmentId);
        }

        /// <summary>
        /// departmentId is nullable here, unlike GetEmployeesByDepartment, and a null is passed
        /// through to the repository rather than rejected.
        /// </summary>
        public List<IEmployeesHeadShotsByDepartment> GetEmployeesHeadShotsByDepartment(int? departmentId) {
            return this._reportsRepository.GetEmployeesHeadShotsByDepartment(departmentId);
        }

        /// <summary>
        /// The employeeDetail and inActive flags are forwarded without interpretation, along with a
        /// possibly null department id.
        /// </summary>
        public List<IShiftByDepartment> GetShiftsByDepartment(int? departmentId, DateTime selectedDate, bool employeeDetail, bool inActive) {
            return this._reportsRepository.GetShiftsByDepartment(departmentId, selectedDate, employeeDetail, inActive);
        }

        /// <summary>
        /// The week arrives as a string, while GetEmployeesAndShifts and GetWeeklyEmployeeSchedule
        /// take a DateTime; the string is not parsed here.
        /// </summary>
        public List<EmployeesSchedHoursBYDepartment> GetEmployeesSchedHoursBYDepartment(int departmentId, string selectedWeek) {
            return this._reportsRepository.GetEmployeesSchedHoursBYDepartment(departmentId, selectedWeek);
        }

        public List<IEmployeesAndShifts> GetEmployeesAndShifts(int departmentId, DateTime selectedDate) {
            return this._reportsRepository.GetEmployeesAndShifts(departmentId, selectedDate);
        }

        public List<EmployeesWeeklyHoursAnalysis> GetEmployeesWeeklyHoursAnalysis(int departmentId, string selectedWeek) {
            return this._reportsRepository.GetEmployeesWeeklyHoursAnalysis(departmentId, selectedWeek);
        }

        public List<IEmployeesOverTimeTracking> GetEmployeesOverTimeTracking(int departmentId, string selectedWeek) {
            return this._reportsRepository.GetEmployeesOverTimeTracking(departmentId, selectedWeek);
        }

        /// <summary>
        /// ADPFileNo is nullable and goes through as is, together with the IsTerminated flag and
        /// the date range.
        /// </summary>
        public List<IPunchHistory> GetPunchHistory(DateTime startDate, DateTime endDate, int? ADPFileNo, bool IsTerminated) {
            return this._reportsRepository.GetPunchHistory(startDate, endDate, ADPFileNo, IsTerminated);
        }

        public List<IRptEmailQueueLog> GetAlertHistory(DateTime startDate, DateTime endDate) {
            return this._reportsRepository.GetAlertHistory(startDate, endDate);
        }

        public List<IDepartmentWeeklyHoursAnalysis> GetDepartmentWeeklyHoursAnalysis(string selectedWeek) {
            return this._reportsRepository.GetDepartmentWeeklyHoursAnalysis(selectedWeek);
        }

        /// <summary>
        /// The argument order differs from GetShiftsByDepartment: the department id comes last and
        /// is a non-nullable int.
        /// </summary>
        public List<IShiftByAllDepartment> GetShiftsByAllDepartment(DateTime selectedDate, bool employeeDetail, bool inActive, int DeptartmentId) {
            return this._reportsRepository.GetShiftsByAllDepartment(selectedDate, employeeDetail, inActive, DeptartmentId);
        }

        /// <summary>
        /// IsGroupbyDepartment is handed to the repository, which decides what grouping it causes.
        /// </summary>
        public List<IEmployeesAndShifts> GetAllEmployeesAndShifts(DateTime selectedDate, bool IsGroupbyDepartment) {
            return this._reportsRepository.GetAllEmployeesAndShifts(selectedDate, IsGroupbyDepartment);
        }

        public List<ILaborAnalysisItem> GetReportItems(int departmentId, string selectedWeek) {
            return this._reportsRepository.GetReportItems(departmentId, selectedWeek);
        }

        public List<ILastEmployeePunch> GetEmployeePunches() {
            return this._reportsRepository.GetEmployeePunches();
        }

        public List<IFiniteItemHistory> GetFiniteItemHistory() {
            return this._reportsRepository.GetFiniteItemHistory();
        }

        public List<IViewoutstandingitemsbyemployee> Getoutstandingitemsbyemployee() {
            return this._reportsRepository.Getoutstandingitemsbyemployee();
        }

        public List<IUnreturnedTotalbyitem> GetUnreturnedTotalbyitem() {
            return this._reportsRepository.GetUnreturnedTotalbyitem();
        }

        public List<IDailyRollcallItem> GetDailyRollcall(int departmentId, DateTime reportDateTime) {
            return this._reportsRepository.GetDailyRollcall(departmentId, reportDateTime);
        }

        public List<IOutstandingPunches> GetOutstandingPunches() {
            return this._reportsRepository.GetOutstandingPunches();
        }

        public List<EmployeeSchedule> GetWeeklyEmployeeSchedule(int departmentId, DateTime selectedWeek) {
            return this._reportsRepository.GetWeeklyEmployeeSchedule(departmentId, selectedWeek);
        }

        public List<IEquipmentStatistics> GetEquipmentStatistics(DateTime StartDate, DateTime EndDate) {
            return this._reportsRepository.GetEquipmentStatistics(StartDate, EndDate);
        }

        /// <summary>
        /// Takes the week as a string and returns department allocation items, with no parsing of
        /// weekStart here.
        /// </summary>
        public List<IDepartmentAllocationItem> LoadReport(string weekStart) {
            return this._reportsRepository.LoadReport(weekStart);
        }
        public List<ILaborNotificationItem> GetLaborNotificationItems() {
            return this._reportsRepository.GetLaborNotificationItems();
        }

        /// <summary>
        /// Of the two preview methods, this one takes a DateTime and returns IProposedScheduleEntry
        /// items, while GetPreviewProposedSchedules takes a string week and returns
        /// IShiftByDepartment items, the same type GetShiftsByDepartment returns.
        /// </summary>
        public List<IProposedScheduleEntry> GetPreviewProsposedSchedule(int departmentId, DateTime weekStart) {
            return this._reportsRepository.GetPreviewProsposedSchedule(departmentId, weekStart);
        }

        public List<IShiftByDepartment> GetPreviewProposedSchedules(int departmentId, string selectedWeekStart) {
            return this._reportsRepository.GetPreviewProposedSchedules(departmentId, selectedWeekStart);
        }
        public List<IDepartmentalDailyHour> GetDepartmentalDailyHour(DateTime selectedDate) {
            return this._reportsRepository.GetDepartmentalDailyHour(selectedDate);
        }

        public List<IDepartmentalScheduleSummary> GetDepartmentalScheduleSummary(int departmentId, string selectedWeek) {
            return this._reportsRepository.GetDepartmentalScheduleSummary(departmentId, selectedWeek);
        }

        /// <summary>
        /// Takes the same arguments and returns the same IDepartmentalScheduleSummary type as
        /// GetDepartmentalScheduleSummary, but calls a separate repository method.
        /// </summary>
        public List<IDepartmentalScheduleSummary> GetCallAvailability(int departmentId, string selectedWeek) {
            return this._reportsRepository.GetCallAvailability(departmentId, selectedWeek);
        }

        /// <summary>
        /// Takes concrete DailyRollcallItem objects while the read methods return
        /// IDailyRollcallItem; the Issubmitted flag is forwarded with the user, week and
        /// department.
        /// </summary>
        public bool SaveDailyRollcallsubmission(List<DailyRollcallItem> dailyrollcallsubmission, int userId, DateTime Workingweek, int departmentId, bool Issubmitted) {
            return this._reportsRepository.SaveDailyRollcallsubmission(dailyrollcallsubmission, userId, Workingweek, departmentId, Issubmitted);
        }
        /// <summary>
        /// Reads back submitted roll-call items for one department and date, alongside
        /// GetDailyRollcall, which takes the same arguments.
        /// </summary>
        public List<IDailyRollcallItem> GetDailyRollcallsubmisson(int departmentId, DateTime reportDateTime) {
            return this._reportsRepository.GetDailyRollcallsubmisson(departmentId, reportDateTime);
        }
        public List<IDailyRollcallsubmitteddates> GetRollcallsubmissondates(int departmentId) {
            return this._reportsRepository.GetRollcallsubmissondates(departmentId);
        }
        /// <summary>
        /// Adds an employee id to GetAlertHistory's date range and returns the same
        /// IRptEmailQueueLog type.
        /// </summary>
        public List<IRptEmailQueueLog> EmployeeGetAlertHistory(DateTime startDate, DateTime endDate, int EmployeeId) {
            return this._reportsRepository.EmployeeGetAlertHistory(startDate, endDate, EmployeeId);
        }
    }
}
