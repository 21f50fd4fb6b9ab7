/*
 * Entry points for the reports. Each method takes filters such as a department ID, a date, a date
 * range or a week given as a string. It returns a list of row types from this namespace, except
 * SaveDailyRollcallsubmission, which returns a Boolean. The member list matches IReportsRepository
 * signature for signature, so a change here has a matching change to make there.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public interface IReportService
    {        
        List<IEmployeesByDepartmentReport> GetEmployeesByDepartment(int departmentId);
        /// <summary>
        /// departmentId is nullable here and in GetShiftsByDepartment, unlike the other department
        /// filters. What a null selects is decided by the implementation.
        /// </summary>
        List<IEmployeesHeadShotsByDepartment> GetEmployeesHeadShotsByDepartment(int? departmentId);
        List<IShiftByDepartment> GetShiftsByDepartment(int? departmentId, DateTime selectedDate, bool employeeDetail, bool inActive);
        /// <summary>
        /// Returns the concrete EmployeesSchedHoursBYDepartment type rather than an interface list,
        /// as GetEmployeesWeeklyHoursAnalysis and GetWeeklyEmployeeSchedule do with their classes.
        /// Implementations must build those classes themselves.
        /// </summary>
        List<EmployeesSchedHoursBYDepartment> GetEmployeesSchedHoursBYDepartment(int departmentId, string selectedWeek);
        List<IEmployeesAndShifts> GetEmployeesAndShifts(int departmentId, DateTime selectedDate);
        /// <summary>
        /// selectedWeek arrives as a string while other methods take a DateTime, so caller and
        /// implementation must agree on its text form.
        /// </summary>
        List<EmployeesWeeklyHoursAnalysis> GetEmployeesWeeklyHoursAnalysis(int departmentId, string selectedWeek);
        List<IEmployeesOverTimeTracking> GetEmployeesOverTimeTracking(int departmentId, string selectedWeek);
        /// <summary>
        /// ADPFileNo is nullable, and IsTerminated is a separate required flag alongside the date
        /// range.
        /// </summary>
        List<IPunchHistory> GetPunchHistory(DateTime startDate, DateTime endDate, int? ADPFileNo, bool IsTerminated);
        List<IRptEmailQueueLog> GetAlertHistory(DateTime startDate, DateTime endDate);
        List<IDepartmentWeeklyHoursAnalysis> GetDepartmentWeeklyHoursAnalysis(string selectedWeek);
        /// <summary>
        /// Argument order differs from GetShiftsByDepartment: the department ID comes last and is a
        /// plain int.
        /// </summary>
        List<IShiftByAllDepartment> GetShiftsByAllDepartment(DateTime selectedDate, bool employeeDetail, bool inActive, int DeptartmentId);
        List<IEmployeesAndShifts> GetAllEmployeesAndShifts(DateTime selectedDate, bool IsGroupbyDepartment);
        List<ILaborAnalysisItem> GetReportItems(int departmentId, string selectedWeek);
        List<ILastEmployeePunch> GetEmployeePunches();
        List<IFiniteItemHistory> GetFiniteItemHistory();
        List<IViewoutstandingitemsbyemployee> Getoutstandingitemsbyemployee();
        List<IUnreturnedTotalbyitem> GetUnreturnedTotalbyitem();
        List<IDailyRollcallItem> GetDailyRollcall(int departmentId, DateTime reportDateTime);
        List<IOutstandingPunches> GetOutstandingPunches();
        List<EmployeeSchedule> GetWeeklyEmployeeSchedule(int departmentId, DateTime selectedWeek);
        List<IEquipmentStatistics> GetEquipmentStatistics(DateTime StartDate, DateTime EndDate);
        List<IDepartmentAllocationItem> LoadReport(string weekStart);
        List<ILaborNotificationItem> GetLaborNotificationItems();
        /// <summary>
        /// Returns entries from the ScheduleProposal namespace rather than a report row type.
        /// </summary>
        List<Abstraction.ScheduleProposal.IProposedScheduleEntry> GetPreviewProsposedSchedule(int departmentId, DateTime weekStart);
        List<IShiftByDepartment> GetPreviewProposedSchedules(int departmentId, string selectedWeekStart);
        List<IDepartmentalDailyHour> GetDepartmentalDailyHour(DateTime selectedDate);
        List<IDepartmentalScheduleSummary> GetDepartmentalScheduleSummary(int departmentId, string selectedWeek);
        /// <summary>
        /// Takes concrete DailyRollcallItem rows with the user, week, department and a submitted
        /// flag.
        /// </summary>
        Boolean SaveDailyRollcallsubmission(List<DailyRollcallItem> dailyrollcallsubmission, int userId, DateTime Workingweek, int departmentId, bool Issubmitted);
        /// <summary>
        /// Uses the same department and date pair as GetDailyRollcall, while
        /// GetRollcallsubmissondates filters by department alone.
        /// </summary>
        List<IDailyRollcallItem> GetDailyRollcallsubmisson(int departmentId, DateTime reportDateTime);
        List<IDailyRollcallsubmitteddates> GetRollcallsubmissondates(int departmentId);
        /// <summary>
        /// Returns the same row type, with the same parameters, as GetDepartmentalScheduleSummary.
        /// </summary>
        List<IDepartmentalScheduleSummary> GetCallAvailability(int departmentId, string selectedWeek);
        /// <summary>
        /// Takes GetAlertHistory's date range plus an EmployeeId.
        /// </summary>
        List<IRptEmailQueueLog> EmployeeGetAlertHistory(DateTime startDate, DateTime endDate, int EmployeeId);
    }
}
