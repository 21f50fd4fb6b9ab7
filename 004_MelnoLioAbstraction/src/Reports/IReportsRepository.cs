/*
 * Data-access contract for the reports. Each member returns the rows for one report, filtered by
 * department, date, date range or a week string; one member saves daily roll-call rows instead.
 * Signatures mirror IReportService one for one, so the two interfaces change together.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public interface IReportsRepository
    {      
        /// <summary>
        /// A plain int department here, while the head-shot query on the next line accepts a
        /// nullable one.
        /// </summary>
        List<IEmployeesByDepartmentReport> GetEmployeesByDepartment(int departmentId);
        List<IEmployeesHeadShotsByDepartment> GetEmployeesHeadShotsByDepartment(int? departmentId);
        List<IShiftByDepartment> GetShiftsByDepartment(int? departmentId, DateTime selectedDate, bool employeeDetail, bool inActive);
        List<EmployeesSchedHoursBYDepartment> GetEmployeesSchedHoursBYDepartment(int departmentId, string selectedWeek);
        List<IEmployeesAndShifts> GetEmployeesAndShifts(int departmentId, DateTime selectedDate);
        List<EmployeesWeeklyHoursAnalysis> GetEmployeesWeeklyHoursAnalysis(int departmentId, string selectedWeek);
        List<IEmployeesOverTimeTracking> GetEmployeesOverTimeTracking(int departmentId, string selectedWeek);
        /// <summary>
        /// Filters by date range, an optional ADPFileNo and a required IsTerminated flag.
        /// </summary>
        List<IPunchHistory> GetPunchHistory(DateTime startDate, DateTime endDate, int? ADPFileNo, bool IsTerminated);
        List<IRptEmailQueueLog> GetAlertHistory(DateTime startDate, DateTime endDate);
        List<IDepartmentWeeklyHoursAnalysis> GetDepartmentWeeklyHoursAnalysis(string selectedWeek);
        List<IShiftByAllDepartment> GetShiftsByAllDepartment(DateTime selectedDate, bool employeeDetail, bool inActive, int DeptartmentId);
        /// <summary>
        /// No department filter; IsGroupbyDepartment is the only switch besides the date.
        /// </summary>
        List<IEmployeesAndShifts> GetAllEmployeesAndShifts(DateTime selectedDate, bool IsGroupbyDepartment);
        List<ILaborAnalysisItem> GetReportItems(int departmentId, string selectedWeek);
        List<ILastEmployeePunch> GetEmployeePunches();
        List<IFiniteItemHistory> GetFiniteItemHistory();
        List<IViewoutstandingitemsbyemployee> Getoutstandingitemsbyemployee();
        List<IUnreturnedTotalbyitem> GetUnreturnedTotalbyitem();
        /// <summary>
        /// Daily roll-call reads pair a department with a DateTime, not a week string.
        /// </summary>
        List<IDailyRollcallItem> GetDailyRollcall(int departmentId, DateTime reportDateTime);
        List<IOutstandingPunches> GetOutstandingPunches();
        List<EmployeeSchedule> GetWeeklyEmployeeSchedule(int departmentId, DateTime selectedWeek);
        List<IEquipmentStatistics> GetEquipmentStatistics(DateTime StartDate, DateTime EndDate);
        /// <summary>
        /// LoadReport takes the week start as a string and returns IDepartmentAllocationItem rows.
        /// </summary>
        List<IDepartmentAllocationItem> LoadReport(string weekStart);
        List<ILaborNotificationItem> GetLaborNotificationItems();
        /// <summary>
        /// The two preview members take the week start in different forms, a DateTime here and a
        /// string on the next line, and return different row types.
        /// </summary>
        List<Abstraction.ScheduleProposal.IProposedScheduleEntry> GetPreviewProsposedSchedule(int departmentId, DateTime weekStart);
        List<IShiftByDepartment> GetPreviewProposedSchedules(int departmentId, string selectedWeekStart);
        /// <summary>
        /// Takes a date only, so any department grouping comes back in the IDepartmentalDailyHour
        /// rows themselves.
        /// </summary>
        List<IDepartmentalDailyHour> GetDepartmentalDailyHour( DateTime selectedDate);

        List<IDepartmentalScheduleSummary> GetDepartmentalScheduleSummary(int departmentId, string selectedWeek);          
        /// <summary>
        /// Returns a Boolean rather than rows, and takes concrete DailyRollcallItem objects.
        /// </summary>
        Boolean SaveDailyRollcallsubmission(List<DailyRollcallItem> dailyrollcallsubmission, int userId, DateTime Workingweek, int departmentId, bool Issubmitted);
        List<IDailyRollcallItem> GetDailyRollcallsubmisson(int departmentId, DateTime reportDateTime);
        List<IDailyRollcallsubmitteddates> GetRollcallsubmissondates(int departmentId);
        /// <summary>
        /// Shares the return type and parameters of GetDepartmentalScheduleSummary.
        /// </summary>
        List<IDepartmentalScheduleSummary> GetCallAvailability(int departmentId, string selectedWeek);
        List<IRptEmailQueueLog> EmployeeGetAlertHistory(DateTime startDate, DateTime endDate, int EmployeeId);

    }
}
