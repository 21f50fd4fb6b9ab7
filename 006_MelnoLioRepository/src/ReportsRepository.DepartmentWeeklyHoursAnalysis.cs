/*
 * Builds a weekly report that compares each department's approved scheduled hours with the hours
 * its active employees punched. The public method parses the week's first day, then for each
 * department with an ADP code it sums the lengths of approved proposed schedule entries from
 * shifts whose templates cover that week. It then sums punch totals for the department's active
 * employees. It emits one row per department with at least one template. The private helper
 * decides template coverage by month and day alone.
 */
using Newtonsoft.Json.Linq;
using MelnoLio.Abstraction;
using MelnoLio.Abstraction.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;


namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        /// <summary>
        /// Whether the month and day of date fall from those of start through those of end, across
        /// the new year when end comes first in the year.
        /// </summary>
        private static bool IsWithinMonthDayRange(DateTime date, DateTime start, DateTime end)
        {
            int d = date.Month * 100 + date.Day;
            int s = start.Month * 100 + start.Day;
            int e = end.Month * 100 + end.Day;
            // Worked example: a start of November 15 gives 1115 and an end of February 10 gives
            // 210; since s > e the range wraps, so January 3 (103) matches through d <= e.
            return s <= e ? (d >= s && d <= e) : (d >= s || d <= e);
        }

        /// <summary>
        /// Returns one row per qualifying department, in department-name order. Departments without
        /// any schedule template are left out entirely, while those with templates that miss the
        /// week still get a row with zero scheduled hours.
        /// </summary>
        public List<IDepartmentWeeklyHoursAnalysis> GetDepartmentWeeklyHoursAnalysis(string selectedWeek)
        {
            List<IDepartmentWeeklyHoursAnalysis> lstWeeklyHourAnalysis = new List<IDepartmentWeeklyHoursAnalysis>();
            DateTime dtStart, dtend;
            // The week must be given as month and day without leading zeros plus a four-digit
            // year, in the invariant culture; any other form throws before any query runs.
            if (!DateTime.TryParseExact(selectedWeek, "M/d/yyyy", CultureInfo.InvariantCulture,
                      DateTimeStyles.None, out dtStart))
            {
                throw new Exception("Working Week is inappropriate");
            }
            // The week spans the start day and the six days after it, inclusive on both ends when
            // compared by date only.
            dtend = dtStart.AddDays(6);
            // Only departments with an ADP code are used, because punches are matched to a
            // department through that code further down.
            var departments = _context.Departments.Where(items => items.ADPCode != null).OrderBy(items => items.DepartmentName).ToList();
            var lstdept = departments;
            if (lstdept == null)
            {
                throw new KeyNotFoundException("No such DepartmentId exist in a system.");
            }
            double schedhours = 0;

            int iEmp = 0;
            string strEmpName = "";
            foreach (Department dept in lstdept)
            {
                var templates = _context.ScheduleTemplates.Where(items => items.DepartmentId == dept.DepartmentId).ToList();
                // Departments with no templates are skipped here, so they produce no row.
                if (templates != null && templates.Count != 0)
                {
                    // Reset for each department so that scheduled hours and the employee do not
                    // carry over from the previous one.
                    schedhours = 0;
                    iEmp = 0;
                    strEmpName = "";
                    foreach (ScheduleTemplate st in templates)
                    {
                        // Template ranges are compared by month and day only, so
                        // the year stored on StartDate and EndDate is ignored. A template
                        // without both dates covers no week.
                        if (st.StartDate.HasValue && st.EndDate.HasValue && IsWithinMonthDayRange(dtStart, st.StartDate.Value, st.EndDate.Value))
                        {
                            // Only active, unsealed shifts of the matching template are read; the
                            // join with ShiftTimings keeps just shifts whose timing row exists.
                            var lstShift = (from e in _context.Shifts
                                            join p in _context.ShiftTimings
                                            on e.ShiftTimingId equals p.ShiftTimingId
                                            where e.IsActive == true && e.DateSealed == null && e.TemplateId == st.TemplateId
                                            select new
                                            {
                                                ShiftId = e.ShiftId,
                                                ShiftName = e.ShiftName,
                                                TemplateId = e.TemplateId
                                            }).ToList();
                            if (lstShift == null)
                            {
                                throw new KeyNotFoundException("No such shift exist in a system.");
                            }
                            foreach (var sht in lstShift)
                            {
                                // Entries count only when approved and when their start date,
                                // ignoring time, falls within the seven-day week.
                                var scheduleEntries = _context.ProposedScheduleEntries.Where(items => items.ShiftID == sht.ShiftId && DbFunctions.TruncateTime(items.StartDate) >= DbFunctions.TruncateTime(dtStart) && DbFunctions.TruncateTime(items.StartDate) <= DbFunctions.TruncateTime(dtend) && items.IsApproved == true).ToList();

                                if (scheduleEntries.Count != 0)
                                {
                                    foreach (ProposedScheduleEntry pse in scheduleEntries)
                                    {
                                        // Only the clock time is kept, on a fixed day, so the
                                        // duration depends on the times of day and not on the
                                        // stored dates.
                                        DateTime datepse1 = new DateTime(1900, 1, 1, pse.StartDate.Hour, pse.StartDate.Minute, pse.StartDate.Second);
                                        DateTime datepse2 = new DateTime(1900, 1, 1, pse.EndDate.Hour, pse.EndDate.Minute, pse.EndDate.Second);
                                        // An end hour earlier than the start hour is read as
                                        // ending the next day. For example, 22:00 to 06:00 becomes
                                        // 8 hours instead of a negative span.
                                        if (datepse2.Hour < datepse1.Hour)
                                        {
                                            datepse2 = datepse2.AddDays(1);
                                        }
                                        TimeSpan duration = datepse2 - datepse1;
                                        // Hours accumulate across every matching template and
                                        // shift of the department.
                                        schedhours += duration.TotalHours;
                                    }
                                }
                            }
                        }
                    }

                    double workedMinutes = 0;
                    var lstempdept = (from e in _context.EmployeeDepartments
                                      join p in _context.Employees on e.EmployeeID equals p.EmployeeID
                                      where p.IsActive == true && e.DepartmentID == dept.DepartmentId
                                      select new
                                      {
                                          EmployeeID = e.EmployeeID,
                                          DepartmentID = e.DepartmentID,
                                          ADPFileNo = p.ADPFileNo,
                                          FirstName = p.FirstName,
                                          LastName = p.LastName
                                      }).ToList();
                    if (lstempdept.Count != 0)
                    {
                        foreach (var emp in lstempdept)
                        {
                            // Punches are selected by the employee's ADP file number, type "OP",
                            // and the department's ADP code. Each punch must start on or after the
                            // week start and end on or before the week end.
                            var punches = _context.SchedulePunches.Where(items => items.ADPFileNo == emp.ADPFileNo && items.PType == "OP" && items.Dept1 == dept.ADPCode && DbFunctions.TruncateTime(items.SDate) >= DbFunctions.TruncateTime(dtStart) && DbFunctions.TruncateTime(items.Edate) <= DbFunctions.TruncateTime(dtend)).ToList();
                            if (punches.Count > 0)
                            {
                                // Only punches whose ShID is from 1 through 14 are counted; any
                                // other ShID value is left out of the total.
                                for (int day = 1; day < 15; day++)
                                {
                                    List<SchedulePunch> lstSchPunch = punches.Where(x => x.ShID == day).ToList();
                                    foreach (var add in lstSchPunch)
                                    {
                                        if (!add.Total1.Equals(DBNull.Value))
                                        {
                                            // Total1 and Total2 are added as minutes;
                                            // Convert.ToInt32 rounds any fractional value to the
                                            // nearest whole number.
                                            workedMinutes = workedMinutes + Convert.ToInt32(add.Total1);
                                        }

                                        if (!add.Total2.Equals(DBNull.Value))
                                        {
                                            workedMinutes = workedMinutes + Convert.ToInt32(add.Total2);
                                        }
                                    }
                                }
                                // A row reports the last employee with punches. If no employee
                                // in that department punched, the row has 0 and an empty name.
                                iEmp = emp.EmployeeID;
                                strEmpName = emp.FirstName + " " + emp.LastName;
                            }
                        }
                    }
                    // Converts minutes to hours, so workedMinutes holds hours from here on. For
                    // example, 2,430 minutes becomes 40.5.
                    workedMinutes = workedMinutes / 60;
                    // Positive means more hours were punched than scheduled. For example, 40.5
                    // worked minus 38 scheduled gives 2.5.
                    double descrp = workedMinutes - schedhours;
                    /********** Analysis ***************/
                    DepartmentWeeklyHoursAnalysis weekHours = new DepartmentWeeklyHoursAnalysis()
                    {
                        DepartmentID = dept.DepartmentId,
                        DepartmentName=dept.DepartmentName,
                        EmployeeID = iEmp,
                        EmployeeName = strEmpName,
                        totalSchedHours = schedhours,
                        workedMinutes = workedMinutes,
                        discrep = descrp
                    };
                  
                    lstWeeklyHourAnalysis.Add(weekHours);
                }
            }
            // The list is empty when no department has both an ADP code and a template.
            return lstWeeklyHourAnalysis;
        }      
    }
}
