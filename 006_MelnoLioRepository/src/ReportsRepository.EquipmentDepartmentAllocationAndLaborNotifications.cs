/*
 * Builds report data: HTML day schedules, equipment usage counts, per-department labor hours and
 * wages, and labor notification rows. LoadReport drives the allocation. It loads active work
 * assignments, approved proposed entries, deviations and punches for a seven-day window, then
 * picks the employees to report on. For each employee it sets instance fields (_currentEmployee,
 * _scheduleEntries, _punches, _workAssignment, _homeDepartment, _totalHours) that
 * CalculateReportItem reads and changes. Department items remove the punch pairs they use, the
 * final -1 call counts the leftover punches, and _totalHours grows across calls, so the call order
 * changes each item's wage.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Text;
using MelnoLio.Abstraction.Issue;
using MelnoLio.Abstraction.Reports;
using ScheduleEntryType = MelnoLio.Abstraction.Issue.ScheduleEntryType;
using MelnoLio.Repository.Common;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        /// <summary>
        /// Returns an HTML fragment for one calendar day: the weekday in upper case, then one block
        /// per qualifying entry starting on that date, ordered by start time, or "Day Off" when
        /// there are none.
        /// </summary>
        private string GetScheduleDay(List<ScheduleEntry> scheduleEntries, DateTime weekStart)
        {
            StringBuilder daySchedule = new StringBuilder();
            daySchedule.AppendFormat("<b>{0}</b><br /><br />", Convert.ToString(weekStart.DayOfWeek).ToUpper());

            // Zero-length entries (start equal to end) and personal events are dropped, so a
            // 9:00–9:00 entry or a personal appointment yields no block.
            var shifts =scheduleEntries.Where(e => e.StartTime.Date == weekStart.Date && (e.StartTime != e.EndTime && e.EntryType != ScheduleEntryType.PersonalEvent)).OrderBy(e => e.StartTime).ToList();
            if (shifts.Count > 0)
            {
                shifts.ForEach(delegate(ScheduleEntry scheduleEntry)
                {
                    daySchedule.AppendFormat("<b>DATE:</b><br />{0}<br />", weekStart.ToShortDateString());

                    // These lists are created inside the per-entry delegate, so each block lists
                    // only the current entry's values.
                    List<string> departmentInfo = new List<string>();
                    List<string> shiftInfo = new List<string>();
                    List<string> shiftTime = new List<string>();

                    // DepartmentName carries segments separated by "<br />": the first is the
                    // department and the second, for Work entries, the shift name. For example,
                    // "Bakery<br />Morning" gives ["Bakery", "Morning"].
                    List<string> departments = new List<string>(scheduleEntry.DepartmentName.Split(new string[] { "<br />" }, StringSplitOptions.RemoveEmptyEntries));
                    if (departments.Count > 0)
                    {
                        // Text matching the shared HTML pattern is removed from the department
                        // segment before it is shown.
                        string deptName = RegularExpressions.HtmlPattern.Replace(departments[0], string.Empty);
                        if (!departmentInfo.Contains(deptName)) departmentInfo.Add(deptName);
                    }

                    if (scheduleEntry.EntryType == ScheduleEntryType.Work)
                    {
                        if (departments.Count > 1 && !shiftInfo.Contains(departments[1]))
                        {
                            shiftInfo.Add(departments[1]);
                        }
                    }
                    
                    // Both times use the current culture's short time format, so the range text
                    // changes with the thread culture.
                    string shift = scheduleEntry.StartTime.ToShortTimeString() + " - " + scheduleEntry.EndTime.ToShortTimeString();
                    if (!shiftTime.Contains(shift)) shiftTime.Add(shift);

                    if (departmentInfo.Count > 0) daySchedule.AppendFormat("<b>DEPARTMENT(S):</b><br />{0}<br />", string.Join("<br />", departmentInfo.ToArray()));
                    if (shiftInfo.Count > 0) daySchedule.AppendFormat("<b>SHIFT NAME(S):</b><br />{0}<br />", string.Join("<br />", shiftInfo.ToArray()));
                    if (shiftTime.Count > 0) daySchedule.AppendFormat("<b>SHIFT TIME(S):</b><br />{0}<br />", string.Join("<br />", shiftTime.ToArray()));
                    daySchedule.Append("<br />");
                });
            }
            else
            {
                daySchedule.Append("Day Off");
            }
            return daySchedule.ToString();
        }

        /// <summary>
        /// Counts transactions per equipment name within a day range. Both bounds are truncated to
        /// dates, so whole start and end days are included. Equipment with no transactions in the
        /// range produces no row.
        /// </summary>
        public List<IEquipmentStatistics> GetEquipmentStatistics(DateTime StartDate, DateTime EndDate)
        {
            var equipmentStatistics = new List<IEquipmentStatistics>();
            try
            {
                var result = _context.EquipmentTransactions.Join(_context.Equipments, // source 
                        et => et.EquipmentId, // FK
                        eq => eq.EquipmentId, //PK
                        (et, eq) => new { eq.EquipmentName, et.CreatedOn})// project result
                    .Where(x => DbFunctions.TruncateTime(x.CreatedOn) >= DbFunctions.TruncateTime(StartDate) && DbFunctions.TruncateTime(x.CreatedOn) <= DbFunctions.TruncateTime(EndDate))
                    .GroupBy(x => x.EquipmentName)
                    .Select(x => new EquipmentStatistics()
                    {
                        EquipmentName = x.Key,
                        Count = x.Count()
                    });


                // The query runs against the database here, when AddRange enumerates it. Failures
                // are written to the console and rethrown unchanged.
                equipmentStatistics.AddRange(result);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }

            return equipmentStatistics;
        }

        /// <summary>
        /// Builds one allocation row per employee and department with positive hours, plus an
        /// "Unknown" row for punches that match no shift.
        /// </summary>
        public List<IDepartmentAllocationItem> LoadReport(string weekStart)
        {
            // Only the exact "M/d/yyyy" form under the invariant culture is accepted, so one-digit
            // months and days need no leading zero. Any other form throws.
            if (!DateTime.TryParseExact(weekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var startDate))
            {
                throw new Exception("Working Week is inappropriate");
            }

            // endDate is exclusive for the schedule queries (< endDate) but inclusive for the
            // punch query (<= endDate), so an out punch exactly at the boundary can still close
            // the last shift.
            var endDate = startDate.AddDays(7);

            List<IDepartmentAllocationItem> reportItems = new List<IDepartmentAllocationItem>();

            // Only workers with status "Active" are loaded. An employee is matched to an
            // assignment later by comparing payrollFileNumber with ADPFileNo as a string.
            List<TemptblWorkAssignment> assignments = _context.TemptblWorkAssignments
                .Include("TemptblWorker")
                .Include("TemptblHomeOrganizationalUnits")
                .Include("TemptblBaseRemuneration")
                .Include("TemptblWorker.TemptblLegalAddress")
                .Include("TemptblWorker.TemptblLandlines")
                .Include("TemptblWorker.TemptblMobiles")
                .Include("TemptblWorker.TemptblGovernmentIDs")
                .Where(a => a.TemptblWorker.workerStatus == "Active").ToList();

            List<ProposedScheduleEntry> proposedScheduleEntries = _context.ProposedScheduleEntries.Where(s => DbFunctions.TruncateTime(s.StartDate) >= DbFunctions.TruncateTime(startDate) && DbFunctions.TruncateTime(s.StartDate) < DbFunctions.TruncateTime(endDate) && s.IsApproved == true).ToList();
            List<ScheduleDeviation> scheduleDeviations = _context.ScheduleDeviations.Where(d => DbFunctions.TruncateTime(d.ActualStart) >= DbFunctions.TruncateTime(startDate) && DbFunctions.TruncateTime(d.ActualStart) < DbFunctions.TruncateTime(endDate)).ToList();

            // The candidate employees are those with an approved proposed entry or a deviation in
            // the window. Each id is kept once.
            List<int> employeeIds = proposedScheduleEntries.Select(s => s.EmployeeID).ToList();
            employeeIds.AddRange(scheduleDeviations.Select(d => d.PunchIssue.EmployeeId));
            employeeIds = employeeIds.Distinct().ToList();

            List<Employee> employees = new List<Employee>();
            // All employees are read and sorted by last name, then filtered in memory against the
            // candidate ids.
            List<Employee> allEmployees = _context.Employees.ToList();
            allEmployees = allEmployees.OrderBy(e => e.LastName).ToList();

            allEmployees.ForEach(delegate(Employee employee)
            {
                if (employeeIds.Contains(employee.EmployeeID)) employees.Add(employee);
            });

            List<Punch> allPunches = _context.Punches.Where(p => p.PunchDateTime >= startDate && p.PunchDateTime <= endDate).OrderBy(p => p.PunchDateTime).ToList();
            // An "in" punch exactly at endDate opens a shift in the following week, so it is
            // dropped. An "out" punch at that instant is kept.
            allPunches.RemoveAll(delegate(Punch punches)
            {
                return punches.PunchDateTime == endDate && punches.PunchDirection.Equals("in", StringComparison.CurrentCultureIgnoreCase);
            });

            // The delegate overwrites the shared fields for each employee before any
            // CalculateReportItem call for that employee.
            employees.ForEach(delegate(Employee employee)
            {
                _currentEmployee = employee;
                _scheduleEntries = issueRepository.GetScheduleEntriesbyEmployee(null, employee.EmployeeID, weekStart);
                _punches = allPunches.Where(p => p.EmployeeID == employee.EmployeeID).ToList();

                // Employees lacking either schedule entries or punches are skipped. The return
                // below exits only the delegate, so it skips just this employee.
                if (_scheduleEntries.Count > 0 && _punches.Count > 0)
                {
                    _workAssignment = assignments.Where(a => a.payrollFileNumber == employee.ADPFileNo.ToString()).FirstOrDefault();
                    if (_workAssignment == null) return;
                    // The home department comes from the organizational unit whose type is
                    // "Department". If no Departments row has that ADP code, the employee is left
                    // out entirely.
                    string adpCode = _workAssignment.TemptblHomeOrganizationalUnits.Where(u => u.typeCodeValue == "Department").Select(u => u.nameCodeValue).FirstOrDefault();
                    _homeDepartment = _context.Departments.Where(d => d.ADPCode == adpCode).FirstOrDefault();

                    if (_homeDepartment != null)
                    {
                        // The home department is always included, even with no scheduled shift
                        // there, so its row can appear when it has hours.
                        List<int> departments = _scheduleEntries.Select(e => e.DepartmentID).Union(new int[] { _homeDepartment.DepartmentId }).Distinct().ToList();
                        // Reset per employee. Departments are processed in list order, and each
                        // later item sees the hours of the earlier ones in _totalHours.
                        _totalHours = 0;

                        departments.ForEach(delegate(int departmentId)
                        {
                            DepartmentAllocationItem departmentAllocationItem = CalculateReportItem(departmentId);
                            if (departmentAllocationItem.HourTotal > 0) reportItems.Add(departmentAllocationItem);
                        });

                        // By this point _punches holds only punches no shift consumed, so the
                        // "Unknown" row covers unmatched time.
                        if (_punches.Count > 0)
                        {
                            DepartmentAllocationItem unAllocateItem = CalculateReportItem(-1);
                            if (unAllocateItem.HourTotal > 0) reportItems.Add(unAllocateItem);
                        }
                    }
                }
            });

            // Rows are grouped by employee name, with the home department row first within each
            // employee.
            return reportItems.OrderBy(i => i.EmployeeName).ThenByDescending(i => i.IsHomeDepartment).ToList();
        }

        /// <summary>
        /// Fills one row from the current employee's fields. For a department, it pairs punches
        /// with that department's shifts. For -1, it totals whatever punches remain.
        /// </summary>
        private DepartmentAllocationItem CalculateReportItem(int departmentId)
        {
            DepartmentAllocationItem reportItem = new DepartmentAllocationItem();
            reportItem.EmployeeName = _currentEmployee.LastName + " " + _currentEmployee.FirstName;

            if (departmentId < 0)
            {
                reportItem.DepartmentName = "Unknown";
                reportItem.HourTotal = new PunchCalculator(_punches).HoursWorked;
                _totalHours += reportItem.HourTotal;
            }
            else
            {
                reportItem.IsHomeDepartment = departmentId == _homeDepartment.DepartmentId;
                // The department name is queried from the database once per call.
                reportItem.DepartmentName = _context.Departments.Where(d => d.DepartmentId == departmentId).Select(d => d.DepartmentName).FirstOrDefault();

                var shifts = _scheduleEntries.Where(e => e.DepartmentID == departmentId).ToList();
                shifts.ForEach(delegate(ScheduleEntry shift)
                {
                    List<Punch> punches = new List<Punch>();
                    // The in punch is the latest "in" on the shift's day before the shift ends. The
                    // out punch is the first "out" after it, even if that falls past the shift end.
                    Punch inPunch = _punches.Where(p => p.PunchDateTime < shift.EndTime && p.PunchDateTime.Date == shift.StartTime.Date && string.Equals(p.PunchDirection, "in", StringComparison.CurrentCultureIgnoreCase)).OrderByDescending(p => p.PunchDateTime).FirstOrDefault();
                    if (inPunch != null)
                    {
                        Punch outPunch = _punches.Where(p => p.PunchDateTime > inPunch.PunchDateTime && string.Equals(p.PunchDirection, "out", StringComparison.CurrentCultureIgnoreCase)).OrderBy(p => p.PunchDateTime).FirstOrDefault();
                        if (outPunch != null)
                        {
                            punches.Add(inPunch);
                            punches.Add(outPunch);
                            double hoursWorked = new PunchCalculator(punches).HoursWorked;

                            reportItem.HourTotal += hoursWorked;
                            _totalHours += hoursWorked;

                            // Removing the matched pair keeps later shifts and the final "Unknown"
                            // row from counting the same punches again.
                            _punches.Remove(inPunch);
                            _punches.Remove(outPunch);
                        }
                    }
                });
            }

            // Without base remuneration, payRate stays "N/A". Neither switch case then matches,
            // and WageTotal keeps its default.
            string payRate = "N/A";
            double hourlyRate = 0;
            if (_workAssignment != null && _workAssignment.TemptblBaseRemuneration != null)
            {
                // Only the first character of the pay period code is used, upper-cased, to choose
                // between the "S" and "H" rules.
                payRate = Convert.ToString(_workAssignment.TemptblBaseRemuneration.payPeriodCodeValue.FirstOrDefault()).ToUpper();
                hourlyRate = _workAssignment.TemptblBaseRemuneration.amountValue;
            }

            if (reportItem.HourTotal > 0)
            {
                // 40 standard hours is used unless the assignment gives a positive value.
                // _workAssignment is non-null here because LoadReport skips employees without one.
                double standardHoursUnitQuantity = 40;
                if(_workAssignment.standardHoursUnitQuantity > 0)
                {
                    standardHoursUnitQuantity = _workAssignment.standardHoursUnitQuantity;
                }

                switch (payRate)
                {
                    // The amount is added when this row holds all hours counted so far. Hours
                    // beyond the standard are then added at the same amount. Example: amount 20,
                    // standard 40, first row 45 hours gives 20 + (45 − 40) × 20 = 120. A later
                    // 10-hour row with 45 prior hours gives 10 × 20 = 200.
                    case "S":
                        if(_totalHours == reportItem.HourTotal)
                        {
                            reportItem.WageTotal = hourlyRate;
                        }

                        if (hourlyRate > 0)
                        {
                            if (_totalHours > standardHoursUnitQuantity && _totalHours - reportItem.HourTotal > standardHoursUnitQuantity) reportItem.WageTotal += reportItem.HourTotal * hourlyRate;
                            else if (_totalHours > standardHoursUnitQuantity) reportItem.WageTotal += (_totalHours - standardHoursUnitQuantity)* hourlyRate;
                        }
                            break;
                    // Hours up to the standard pay the rate, and hours beyond it pay 1.5 times the
                    // rate, split by the order rows are computed. Example: rate 10, standard 40. A
                    // first row of 30 hours gives 300. A second row of 15 hours (total 45) gives
                    // (40 − 30) × 10 + 5 × 15 = 175. A third row of 10 hours (total 55) gives 10 ×
                    // 10 × 1.5 = 150.
                    case "H":
                        if (_totalHours > standardHoursUnitQuantity)
                        {
                            if (_totalHours - reportItem.HourTotal > standardHoursUnitQuantity)
                                reportItem.WageTotal = reportItem.HourTotal * hourlyRate * 1.5;
                            else
                            {
                                if (_totalHours > reportItem.HourTotal) reportItem.WageTotal = (standardHoursUnitQuantity - (_totalHours - reportItem.HourTotal)) * hourlyRate;
                                else reportItem.WageTotal = standardHoursUnitQuantity * hourlyRate;

                                reportItem.WageTotal += (_totalHours - standardHoursUnitQuantity) * hourlyRate * 1.5;
                            }
                        }
                        else reportItem.WageTotal = reportItem.HourTotal * hourlyRate;
                        break;
                }
            }

            return reportItem;
        }
        /// <summary>
        /// Lists every labor notification with its employee's name, if any. In the join, the range
        /// variable e holds the notification and g holds the matching employees.
        /// </summary>
        public List<ILaborNotificationItem> GetLaborNotificationItems()
        {
            var laborNotifications = new List<ILaborNotificationItem>();
            try
            {
                // GroupJoin followed by DefaultIfEmpty forms a left join. A notification with no
                // employee still yields a row with a null name. A file number shared by several
                // employees yields one row per match, each showing the first name from the group.
                var result = _context.LaborNotifications.GroupJoin(_context.Employees, // source 
                        ln => ln.ADPFileNo, // FK
                        e => e.ADPFileNo, //PK
                        (e, g) => new {e, g})// project result
                    .SelectMany(
                        t => t.g.DefaultIfEmpty(),
                        (t, c) => new LaborNotificationItem
                        {
                            ADPFileNumber = t.e.ADPFileNo,
                            EmployeeName = t.g.Select(x => x.LastName + ", " + x.FirstName).FirstOrDefault(),
                            CreateDate = (DateTime) t.e.CreatedOn,
                            HoursWorked = Math.Round((double) t.e.ShiftHours,2),
                            Reason = t.e.NotificationType.NotificationDisplayName
                        } // project result
                    );
                // Enumeration runs the query here. Hours are rounded to two decimals, and any
                // exception is logged to the console and rethrown.
                laborNotifications.AddRange(result);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
            return laborNotifications;
        }
    }
}
