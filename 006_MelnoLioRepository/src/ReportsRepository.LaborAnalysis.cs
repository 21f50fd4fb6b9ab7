/*
 * Builds a weekly labor-analysis report with one row per active employee who has a proposed
 * schedule entry or a schedule deviation in the seven days starting at the selected date. Each row
 * compares actual punched hours with the current and the originally proposed shift hours for each
 * day. GetReportItems collects the employees and then, for each day, calls CalculateHoursWorked
 * for the punch-based hours and GetShift for the effective shift. GetBackgroundColor turns that
 * shift's type into a cell color. The daily figures are summed and split into regular and overtime
 * hours and wages according to the pay period code of the employee's work assignment; every query
 * goes through the shared _context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Globalization;
using System.Linq;
using MelnoLio.Abstraction.Reports;
using MelnoLio.Repository.Common;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        /// <summary>
        /// Returns rows ordered by last name. A departmentId of -1 covers all departments, and -2
        /// or lower yields an empty list. selectedWeek must parse as M/d/yyyy, otherwise an
        /// exception is thrown before any query runs.
        /// </summary>
        public List<ILaborAnalysisItem> GetReportItems(int departmentId, string selectedWeek)
        {
            DateTime startDate;
            // The invariant culture and exact format accept a one-digit month or day. Any other
            // text, including an empty or null string, fails the parse and throws. The parsed
            // value is midnight of the first report day.
            if (!DateTime.TryParseExact(selectedWeek, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None,
                out startDate)) { throw new ArgumentNullException(selectedWeek, "Working Week is inappropriate"); }
            // The end is exclusive, because the queries below compare truncated dates with
            // less-than. That makes the window exactly seven calendar days from startDate.
            var endDate = startDate.AddDays(7);
            var returnList = new List<ILaborAnalysisItem>();

            // A departmentId of -2 or lower skips every query, so the method returns the empty
            // list.
            if (departmentId > -2)
            {
                // Builds the query for active workers' assignments with their related records
                // eagerly loaded. It is not run here; it runs once per employee through
                // FirstOrDefault in the loop below.
                var workAssignmentQuery = _context.TemptblWorkAssignments.Include(t => t.TemptblWorker)
                    .Include(t => t.TemptblHomeOrganizationalUnits)
                    .Include(t => t.TemptblBaseRemuneration)
                    .Include(t => t.TemptblWorker.TemptblLegalAddress)
                    .Include(t => t.TemptblWorker.TemptblLandlines)
                    .Include(t => t.TemptblWorker.TemptblMobiles)
                    .Include(t => t.TemptblWorker.TemptblGovernmentIDs)
                    .Where(a => a.TemptblWorker.workerStatus== "Active");

               
                // Selects the week's proposed entries whether approved or not. They are used only
                // to collect employee IDs; GetShift loads each day's approved entry separately.
                var proposedQuery = _context.ProposedScheduleEntries
                    .Where(s => DbFunctions.TruncateTime(s.StartDate) >= DbFunctions.TruncateTime(startDate)
                                && DbFunctions.TruncateTime(s.StartDate) < DbFunctions.TruncateTime(endDate));
                // With -1 the department stays unfiltered; any other id keeps only entries whose
                // shift template belongs to that department.
                if ((departmentId != int.MinValue) && (departmentId != -1))
                    proposedQuery = proposedQuery.Where(s => s.Shift.ScheduleTemplate.DepartmentId == departmentId);

                var proposedShifts = proposedQuery.ToList();
                // Deviations are dated by ActualStart and filtered by their own DepartmentId. An
                // employee can therefore enter the report through a deviation alone, with no
                // proposed entry.
                var issueQuery = _context.ScheduleDeviations
                    .Where(d => DbFunctions.TruncateTime(d.ActualStart) >= DbFunctions.TruncateTime(startDate) &&
                                DbFunctions.TruncateTime(d.ActualStart) < DbFunctions.TruncateTime(endDate));
                if ((departmentId != int.MinValue) && (departmentId != -1))
                    issueQuery = issueQuery.Where(d => d.DepartmentId == departmentId);

                var issueShifts = issueQuery.ToList();
                // Merges the IDs from both sources and removes duplicates. For example, an
                // employee with three proposed shifts and one deviation appears once.
                var employeeIds = proposedShifts.Select(s => s.EmployeeID).ToList();
                employeeIds.AddRange(issueShifts.Select(d => d.PunchIssue.EmployeeId));
                employeeIds = employeeIds.Distinct().ToList();
                var workEmployees = new List<Employee>();
                // Only employees whose ADPStatus is "A" are kept. An ID gathered above whose
                // employee has another status gets no row.
                var Empployees = _context.Employees.Where(i =>i.ADPStatus== "A").OrderBy(e => e.LastName).ToList();
                foreach (var empployees in Empployees)
                {
                    if(employeeIds.Contains(empployees.EmployeeID))
                    workEmployees.Add(empployees);
                }
                foreach (var employeees in workEmployees.OrderBy(e => e.LastName))
                {
                    // The assignment is matched by comparing its payroll file number with the
                    // employee's ADPFileNo converted to a string. If there is no match, or the
                    // assignment lacks a pay period code, the employee is skipped and no row is
                    // added.
                    var workAssignment = workAssignmentQuery.FirstOrDefault(a => a.payrollFileNumber == employeees.ADPFileNo.ToString());
                    if (workAssignment?.TemptblBaseRemuneration?.payPeriodCodeValue != null)
                    {
                        var item = new LaborAnalysisItem();
                        // Produces "Last, First Middle". Without a middle name the text ends in a
                        // trailing space.
                        item.EmployeeName = employeees.LastName + ", " + employeees.FirstName + " " +
                                          (!String.IsNullOrEmpty(employeees.MiddleName)
                                              ? employeees.MiddleName
                                              : string.Empty);
                       
                        // The home department code is read again by ADPFileNo and matched against
                        // Department.ADPCode. When no department matches, HomeDepartment stays
                        // unset.
                        string adpCode = _context.Employees.FirstOrDefault(u => u.ADPFileNo == employeees.ADPFileNo)
                            ?.HomeDepartment;
                        Department dt = _context.Departments.Where(u => u.ADPCode == adpCode).FirstOrDefault();
                        if (dt != null)
                        {
                            item.HomeDepartment = dt.DepartmentName;
                        }
                        // The Friday column uses startDate itself, and each later column adds one
                        // day, up to six for Thursday. Actual hours come from that date offset
                        // while GetShift matches by weekday name, so the two agree when startDate
                        // falls on a Friday.
                        item.FridayActualHours = CalculateHoursWorked(employeees, startDate);
                        var shift = GetShift(employeees, DayOfWeek.Friday,startDate);
                        
                        if (shift != null)
                        {
                            item.FridayBackgroundColor = GetBackgroundColor(shift);
                            // Scheduled hours are the length of the current shift, which is a
                            // deviation's actual times when one exists.
                            item.FridayScheduledHours = (shift.EndTime - shift.StartTime).TotalHours;
                            // A Weather shift shows "Override" instead of its times, but its hours
                            // still count toward the totals.
                            item.FridayShiftTime = shift.ItemType == ShiftItemType.Weather
                                ? "Override"
                                : string.Format("{0} - {1}", shift.StartTime.ToShortTimeString(),
                                    shift.EndTime.ToShortTimeString());
                            // A shift of six hours or more loses half an hour. For example, 9:00
                            // to 17:00 gives 8 - 0.5 = 7.5 hours, while a 5.5-hour shift stays
                            // 5.5.
                            if (item.FridayScheduledHours >= 6) item.FridayScheduledHours -= 0.5;
                            // OriginalStartTime keeps its default when GetShift found only a
                            // deviation and no approved proposed entry. The original time then
                            // reads "Off" and the original hours stay 0.
                            if (shift.OriginalStartTime != default(DateTime))
                            {
                                item.FridayOriginalHours = (shift.OriginalEndTime - shift.OriginalStartTime).TotalHours;
                                if (item.FridayOriginalHours >= 6) item.FridayOriginalHours -= 0.5;
                                item.FridayOriginalTime = string.Format("{0} - {1}",
                                    shift.OriginalStartTime.ToShortTimeString(), shift.OriginalEndTime.ToShortTimeString());
                            }
                            else item.FridayOriginalTime = "Off";
                        }
                        else
                            item.FridayShiftTime = item.FridayOriginalTime = "Off";

                        // Saturday repeats the Friday steps with a date offset of one; the same
                        // six-hour break rule applies to both scheduled and original hours.
                        item.SaturdayActualHours = CalculateHoursWorked(employeees, startDate.AddDays(1));
                        shift = GetShift(employeees, DayOfWeek.Saturday,startDate);
                        if (shift != null)
                        {
                            item.SaturdayBackgroundColor = GetBackgroundColor(shift);
                            item.SaturdayScheduledHours = (shift.EndTime - shift.StartTime).TotalHours;
                            item.SaturdayShiftTime = shift.ItemType == ShiftItemType.Weather
                                ? "Override"
                                : string.Format("{0} - {1}", shift.StartTime.ToShortTimeString(),
                                    shift.EndTime.ToShortTimeString());
                            if (item.SaturdayScheduledHours >= 6) item.SaturdayScheduledHours -= 0.5;
                            if (shift.OriginalStartTime != default(DateTime))
                            {
                                item.SaturdayOriginalHours =
                                    (shift.OriginalEndTime - shift.OriginalStartTime).TotalHours;
                                if (item.SaturdayOriginalHours >= 6) item.SaturdayOriginalHours -= 0.5;
                                item.SaturdayOriginalTime = string.Format("{0} - {1}",
                                    shift.OriginalStartTime.ToShortTimeString(),
                                    shift.OriginalEndTime.ToShortTimeString());
                            }
                            else item.SaturdayOriginalTime = "Off";
                        }
                        else
                            item.SaturdayShiftTime = item.SaturdayOriginalTime = "Off";

                        // Sunday uses offset two. Its weekday lookup still searches the whole week
                        // starting at startDate.
                        item.SundayActualHours = CalculateHoursWorked(employeees, startDate.AddDays(2));
                        shift = GetShift(employeees, DayOfWeek.Sunday,startDate);
                        if (shift != null)
                        {
                            item.SundayBackgroundColor = GetBackgroundColor(shift);
                            item.SundayScheduledHours = (shift.EndTime - shift.StartTime).TotalHours;
                            item.SundayShiftTime = shift.ItemType == ShiftItemType.Weather
                                ? "Override"
                                : string.Format("{0} - {1}", shift.StartTime.ToShortTimeString(),
                                    shift.EndTime.ToShortTimeString());
                            if (item.SundayScheduledHours >= 6) item.SundayScheduledHours -= 0.5;
                            if (shift.OriginalStartTime != default(DateTime))
                            {
                                item.SundayOriginalHours = (shift.OriginalEndTime - shift.OriginalStartTime).TotalHours;
                                if (item.SundayOriginalHours >= 6) item.SundayOriginalHours -= 0.5;
                                item.SundayOriginalTime = string.Format("{0} - {1}",
                                    shift.OriginalStartTime.ToShortTimeString(),
                                    shift.OriginalEndTime.ToShortTimeString());
                            }
                            else item.SundayOriginalTime = "Off";
                        }
                        else
                            item.SundayShiftTime = item.SundayOriginalTime = "Off";

                        item.MondayActualHours = CalculateHoursWorked(employeees, startDate.AddDays(3));
                        shift = GetShift(employeees, DayOfWeek.Monday,startDate);
                        if (shift != null)
                        {
                            item.MondayBackgroundColor = GetBackgroundColor(shift);
                            item.MondayScheduledHours = (shift.EndTime - shift.StartTime).TotalHours;
                            item.MondayShiftTime = shift.ItemType == ShiftItemType.Weather
                                ? "Override"
                                : string.Format("{0} - {1}", shift.StartTime.ToShortTimeString(),
                                    shift.EndTime.ToShortTimeString());
                            if (item.MondayScheduledHours >= 6) item.MondayScheduledHours -= 0.5;
                            if (shift.OriginalStartTime != default(DateTime))
                            {
                                item.MondayOriginalHours = (shift.OriginalEndTime - shift.OriginalStartTime).TotalHours;
                                if (item.MondayOriginalHours >= 6) item.MondayOriginalHours -= 0.5;
                                item.MondayOriginalTime = string.Format("{0} - {1}",
                                    shift.OriginalStartTime.ToShortTimeString(),
                                    shift.OriginalEndTime.ToShortTimeString());
                            }
                            else item.MondayOriginalTime = "Off";
                        }
                        else
                            item.MondayShiftTime = item.MondayOriginalTime = "Off";

                        item.TuesdayActualHours = CalculateHoursWorked(employeees, startDate.AddDays(4));
                        shift = GetShift(employeees, DayOfWeek.Tuesday,startDate);
                        if (shift != null)
                        {
                            item.TuesdayBackgroundColor = GetBackgroundColor(shift);
                            item.TuesdayScheduledHours = (shift.EndTime - shift.StartTime).TotalHours;
                            item.TuesdayShiftTime = shift.ItemType == ShiftItemType.Weather
                                ? "Override"
                                : string.Format("{0} - {1}", shift.StartTime.ToShortTimeString(),
                                    shift.EndTime.ToShortTimeString());
                            if (item.TuesdayScheduledHours >= 6) item.TuesdayScheduledHours -= 0.5;
                            if (shift.OriginalStartTime != default(DateTime))
                            {
                                item.TuesdayOriginalHours = (shift.OriginalEndTime - shift.OriginalStartTime).TotalHours;
                                if (item.TuesdayOriginalHours >= 6) item.TuesdayOriginalHours -= 0.5;
                                item.TuesdayOriginalTime = string.Format("{0} - {1}",
                                    shift.OriginalStartTime.ToShortTimeString(),
                                    shift.OriginalEndTime.ToShortTimeString());
                            }
                            else item.TuesdayOriginalTime = "Off";
                        }
                        else
                            item.TuesdayShiftTime = item.TuesdayOriginalTime = "Off";

                        // Wednesday uses offset five, following the same pattern.
                        item.WednesdayActualHours = CalculateHoursWorked(employeees, startDate.AddDays(5));
                        shift = GetShift(employeees, DayOfWeek.Wednesday,startDate);
                        if (shift != null)
                        {
                            item.WednesdayBackgroundColor = GetBackgroundColor(shift);
                            item.WednesdayScheduledHours = (shift.EndTime - shift.StartTime).TotalHours;
                            item.WednesdayShiftTime = shift.ItemType == ShiftItemType.Weather
                                ? "Override"
                                : string.Format("{0} - {1}", shift.StartTime.ToShortTimeString(),
                                    shift.EndTime.ToShortTimeString());
                            if (item.WednesdayScheduledHours >= 6) item.WednesdayScheduledHours -= 0.5;
                            if (shift.OriginalStartTime != default(DateTime))
                            {
                                item.WednesdayOriginalHours =
                                    (shift.OriginalEndTime - shift.OriginalStartTime).TotalHours;
                                if (item.WednesdayOriginalHours >= 6) item.WednesdayOriginalHours -= 0.5;
                                item.WednesdayOriginalTime = string.Format("{0} - {1}",
                                    shift.OriginalStartTime.ToShortTimeString(),
                                    shift.OriginalEndTime.ToShortTimeString());
                            }
                            else item.WednesdayOriginalTime = "Off";
                        }
                        else
                            item.WednesdayShiftTime = item.WednesdayOriginalTime = "Off";

                        // Thursday uses offset six, the last day before endDate.
                        item.ThursdayActualHours = CalculateHoursWorked(employeees, startDate.AddDays(6));
                        shift = GetShift(employeees, DayOfWeek.Thursday,startDate);
                        if (shift != null)
                        {
                            item.ThursdayBackgroundColor = GetBackgroundColor(shift);
                            item.ThursdayScheduledHours = (shift.EndTime - shift.StartTime).TotalHours;
                            item.ThursdayShiftTime = shift.ItemType == ShiftItemType.Weather
                                ? "Override"
                                : string.Format("{0} - {1}", shift.StartTime.ToShortTimeString(),
                                    shift.EndTime.ToShortTimeString());
                            if (item.ThursdayScheduledHours >= 6) item.ThursdayScheduledHours -= 0.5;
                            if (shift.OriginalStartTime != default(DateTime))
                            {
                                item.ThursdayOriginalHours =
                                    (shift.OriginalEndTime - shift.OriginalStartTime).TotalHours;
                                if (item.ThursdayOriginalHours >= 6) item.ThursdayOriginalHours -= 0.5;
                                item.ThursdayOriginalTime = string.Format("{0} - {1}",
                                    shift.OriginalStartTime.ToShortTimeString(),
                                    shift.OriginalEndTime.ToShortTimeString());
                            }
                            else item.ThursdayOriginalTime = "Off";
                        }
                        else
                            item.ThursdayShiftTime = item.ThursdayOriginalTime = "Off";

                        // Actual hours come from punches. Scheduled and original totals include
                        // the break deductions made per day.
                        var tactualHours = item.FridayActualHours + item.SaturdayActualHours +
                                            item.SundayActualHours +
                                            item.MondayActualHours + item.TuesdayActualHours +
                                            item.WednesdayActualHours + item.ThursdayActualHours;
                        var tscheduledHours = item.FridayScheduledHours + item.SaturdayScheduledHours +
                                                item.SundayScheduledHours +
                                                item.MondayScheduledHours + item.TuesdayScheduledHours +
                                                item.WednesdayScheduledHours + item.ThursdayScheduledHours;
                        var toriginalHours = item.FridayOriginalHours + item.SaturdayOriginalHours +
                                                item.SundayOriginalHours +
                                                item.MondayOriginalHours + item.TuesdayOriginalHours +
                                                item.WednesdayOriginalHours + item.ThursdayOriginalHours;
                        // These values are kept if the pay period code is absent; with a code, the
                        // first character is upper-cased, so a code starting with "h" becomes "H".
                        var payPeriod = "N/A";
                        double baseRemuneration = 0;
                        if (workAssignment != null && workAssignment.TemptblBaseRemuneration.payPeriodCodeValue != null)
                        {
                            payPeriod = Convert.ToString(workAssignment.TemptblBaseRemuneration.payPeriodCodeValue.FirstOrDefault()).ToUpper();
                            baseRemuneration = workAssignment.TemptblBaseRemuneration.amountValue;
                        }

                        // Standard weekly hours default to 40 unless the assignment gives a
                        // positive quantity, such as 37.5, which then replaces it.
                        var standardHours = (double) 40;
                        if (workAssignment != null)
                        {
                            if (workAssignment.standardHoursUnitQuantity > 0)
                            {
                                standardHours = workAssignment.standardHoursUnitQuantity;
                            }

                            // Only "S" and "H" fill in totals. Any other letter leaves every hour
                            // and wage total at zero while the daily columns are still shown.
                            switch (payPeriod)
                            {
                                // For "S", hours are copied without an overtime split, and the
                                // base amount becomes all three wage totals regardless of hours.
                                case "S":
                                    item.ActualRegularHourTotal = tactualHours;
                                    item.CurrentRegularHourTotal = tscheduledHours;
                                    item.OriginalRegularHourTotal = toriginalHours;
                                    item.ActualRegularWageTotal = item.CurrentRegularWageTotal = item.OriginalRegularWageTotal = baseRemuneration;
                                    break;
                                // For "H", each of the three weekly totals is split at
                                // standardHours. For example, 45 actual hours with a standard of
                                // 40 give 40 regular and 5 overtime.
                                case "H":
                                    if (tactualHours > standardHours)
                                    {
                                        item.ActualRegularHourTotal = standardHours;
                                        item.ActualOvertimeHourTotal = tactualHours - standardHours;
                                    }
                                    else item.ActualRegularHourTotal = tactualHours;

                                    if (tscheduledHours > standardHours)
                                    {
                                        item.CurrentRegularHourTotal = standardHours;
                                        item.CurrentOvertimeHourTotal = tscheduledHours - standardHours;
                                    }
                                    else item.CurrentRegularHourTotal = tscheduledHours;

                                    if (toriginalHours > standardHours)
                                    {
                                        item.OriginalRegularHourTotal = standardHours;
                                        item.OriginalOvertimeHourTotal = toriginalHours - standardHours;
                                    }
                                    else item.OriginalRegularHourTotal = toriginalHours;

                                    // Wages are hours times the base amount, with overtime at 1.5
                                    // times. At a rate of 20, 40 regular hours give 800 and 5
                                    // overtime hours give 5 × 20 × 1.5 = 150.
                                    item.ActualRegularWageTotal = item.ActualRegularHourTotal * baseRemuneration;
                                    item.ActualOvertimeWageTotal = item.ActualOvertimeHourTotal * baseRemuneration * 1.5;
                                    item.CurrentRegularWageTotal = item.CurrentRegularHourTotal * baseRemuneration;
                                    item.CurrentOvertimeWageTotal = 
                                        item.CurrentOvertimeHourTotal * baseRemuneration * 1.5;
                                    item.OriginalRegularWageTotal = item.OriginalRegularHourTotal * baseRemuneration;
                                        item.OriginalOvertimeWageTotal = item.OriginalOvertimeHourTotal * baseRemuneration * 1.5;
                                    break;
                                default: break;
                            }
                        }
                        else
                        {
                            if (tactualHours > standardHours)
                            {
                                item.ActualRegularHourTotal = standardHours;
                                item.ActualOvertimeHourTotal = tactualHours - standardHours;
                            }
                            else item.ActualRegularHourTotal = tactualHours;
                        }

                        returnList.Add(item);
                    }
                }

            }
            // The list is empty when no employee meets all the conditions above.
            return returnList;
        }

        /// <summary>
        /// Returns the hours worked on the calendar day of workDay as computed by PunchCalculator.
        /// It returns 0 when the employee has no punch on that day or the next.
        /// </summary>
        private double CalculateHoursWorked(Employee employee, DateTime workDay)
        {
            double hoursWorked = 0.0;

            // This query spans workDay and the following day and serves only as the early exit
            // below; its rows are not reused.
            var punches = _context.Punches
                               .Where(p => p.EmployeeID == employee.EmployeeID
                                           && DbFunctions.TruncateTime(p.PunchDateTime) >=
                                           DbFunctions.TruncateTime(workDay)
                                           && DbFunctions.TruncateTime(p.PunchDateTime) <=
                                           DbFunctions.AddDays(workDay, 1))
                               .OrderBy(p => p.PunchDateTime).ToList();
            if (punches.Count == 0) return hoursWorked;

            // From that same range only punches dated workDay itself are kept, in time order.
            var todayPunches = _context.Punches
                               .Where(p => p.EmployeeID == employee.EmployeeID
                                           && DbFunctions.TruncateTime(p.PunchDateTime) >=
                                           DbFunctions.TruncateTime(workDay)
                                           && DbFunctions.TruncateTime(p.PunchDateTime) <=
                                           DbFunctions.AddDays(workDay, 1)
                                           && DbFunctions.TruncateTime(p.PunchDateTime) == DbFunctions.TruncateTime(workDay))
                               .OrderBy(p => p.PunchDateTime).ToList();
            // The following day's first punch is added when it is an OUT punch, so a shift
            // crossing midnight has its clock-out counted on the day it started.
            var lastPunch = _context.Punches.OrderBy(p => p.PunchDateTime)
                .FirstOrDefault(p => p.EmployeeID == employee.EmployeeID
                            && DbFunctions.TruncateTime(p.PunchDateTime) >=
                            DbFunctions.TruncateTime(workDay)
                            && DbFunctions.TruncateTime(p.PunchDateTime) <=
                            DbFunctions.AddDays(workDay, 1)
                            && DbFunctions.TruncateTime(p.PunchDateTime) ==
                            DbFunctions.AddDays(workDay, 1));
            // The direction check ignores case, so "out" also qualifies. Only the earliest punch
            // of the next day is examined.
            if (lastPunch != null && lastPunch.PunchDirection.Equals("OUT", StringComparison.CurrentCultureIgnoreCase))
                todayPunches.Add(lastPunch);
            // PunchCalculator receives the day's punches in time order, with the carried-over OUT
            // punch, if any, at the end.
            var calculator = new PunchCalculator(todayPunches);
            hoursWorked = calculator.HoursWorked;

            return hoursWorked;
        }

        /// <summary>
        /// Picks the effective shift for one weekday within the seven days from shstartdate, or
        /// returns null when there is none. The weekday is matched by comparing SQL Server's
        /// DATENAME result with the enum name, such as "Friday", so the match holds only where
        /// DATENAME returns English names.
        /// </summary>
        private ShiftItem GetShift(Employee employee, DayOfWeek dayOfWeek,DateTime shstartdate)
        {
            var shendDate = shstartdate.AddDays(7);
            ShiftItem shiftItem = null;
            // Only approved entries count here. If several match, FirstOrDefault returns one with
            // no ordering applied.
            var proposedEntry = _context.ProposedScheduleEntries.FirstOrDefault(s =>
                s.EmployeeID == employee.EmployeeID &&
                SqlFunctions.DateName("weekday", s.StartDate) == dayOfWeek.ToString() &&
                DbFunctions.TruncateTime(s.StartDate) >= DbFunctions.TruncateTime(shstartdate) &&
                DbFunctions.TruncateTime(s.StartDate) < DbFunctions.TruncateTime(shendDate) && s.IsApproved);

            // Only deviations starting within the selected week are considered.
            // Unlike the report queries, no department filter applies here.
            var issueEntry = _context.ScheduleDeviations.FirstOrDefault(d =>
                d.PunchIssue.EmployeeId == employee.EmployeeID &&
                SqlFunctions.DateName("weekday", d.ActualStart) == dayOfWeek.ToString() &&
                DbFunctions.TruncateTime(d.ActualStart) >= DbFunctions.TruncateTime(shstartdate) &&
                DbFunctions.TruncateTime(d.ActualStart) < DbFunctions.TruncateTime(shendDate));

            // A deviation takes priority: its actual start and end become the current shift, and
            // its type is Issue.
            if (issueEntry != null)
            {
                // A Deletion deviation removes the day even when an approved proposed entry
                // exists, so the report shows "Off".
                if (issueEntry.ScheduleDeviationTypeId == (int)ScheduleEntryType.Deletion)
                    return
                        null;
                shiftItem = new ShiftItem
                {
                    StartTime = issueEntry.ActualStart.Value,
                    EndTime = issueEntry.ActualEnd.Value,
                    ItemType = ShiftItemType.Issue
                };
            }
            // An approved proposed entry always supplies the original times. If its EndDate
            // precedes StartDate, the end is set to the start, giving a zero length rather than a
            // negative one.
            if (proposedEntry != null)
            {
                if (shiftItem == null) shiftItem = new ShiftItem { ItemType = ShiftItemType.Proposed };
                shiftItem.OriginalStartTime = proposedEntry.StartDate;
                shiftItem.OriginalEndTime =
                    proposedEntry.StartDate > proposedEntry.EndDate ? proposedEntry.StartDate : proposedEntry.EndDate;

                // Without a deviation the current shift equals the proposed one, and its type
                // stays Proposed.
                if (issueEntry == null)
                {
                    shiftItem.StartTime = proposedEntry.StartDate;
                    shiftItem.EndTime =
                        proposedEntry.StartDate > proposedEntry.EndDate ? proposedEntry.StartDate : proposedEntry.EndDate;
                }
            }
            
            // Walks _enableIssueDeskEntries in their stored order, looking at each inactive entry
            // directly followed by an active one. If the shift's start lies inclusively between
            // those two entries' start times, or its end between their end times, the shift
            // becomes Weather. That type also replaces Issue, which changes the label and the
            // color.
            if (shiftItem != null)
            {
                RainDelayMaster prev = null;
                foreach (var item in _enableIssueDeskEntries)
                {
                    if (prev != null && !prev.IsActive && item.IsActive)
                    {
                        if (((prev.RainDelayStartTime <= shiftItem.StartTime && item.RainDelayStartTime >= shiftItem.StartTime)
                            || (prev.RainDelayEndTime <= shiftItem.EndTime && item.RainDelayEndTime >= shiftItem.EndTime)))
                            shiftItem.ItemType = ShiftItemType.Weather;
                    }
                    prev = item;
                }
            }
            return shiftItem;
        }
        /// <summary>
        /// Weather and Issue shifts get fixed hex colors. Proposed shifts and a null shift get
        /// "Transparent".
        /// </summary>
        private string GetBackgroundColor(ShiftItem shift)
        {
            if (shift == null) return "Transparent";
            switch (shift.ItemType)
            {
                case ShiftItemType.Weather:
                    return "#d8f3d8";
                case ShiftItemType.Issue:
                    return "#ffd7d7";
                default: return "Transparent";
            }
        }
    }
}
