/*
 * Builds a weekly shift report for one department, or for all departments when none is given, over
 * the seven days that start at the selected date. When employee detail is requested, it first adds
 * one row per employee and shift specification, where each weekday holds that day's time ranges
 * and summed scheduled hours. It then adds one row per unsealed shift whose template covers the
 * selected date, where each weekday holds the comma-joined names of employees with approved
 * entries. Both kinds of row go into one list, employee rows ahead of shift rows, so ID holds an
 * employee id or a shift id depending on the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Data;
using System.Data.SqlClient;
using MelnoLio.Abstraction.Reports;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity;


namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        /// <summary>
        /// A null departmentId passes the range check below and removes the department filter from
        /// the shift listing. inActive only affects the employee section.
        /// </summary>
        public List<IShiftByDepartment> GetShiftsByDepartment(int? departmentId, DateTime selectedDate, bool employeeDetail, bool inActive)
        {
            #region  CHECKING THE DATABASE PARAMETERS
            if (departmentId <= 0)
                 throw new KeyNotFoundException("Deparment Id should not be less than equal to 0.");
            #endregion

            List<IShiftByDepartment> DepartmentList = new List<IShiftByDepartment>();

            // The window runs from selectedDate to six days later, compared on dates only and
            // inclusive at both ends, so selecting a Monday covers Monday through Sunday.
            var addedDate = selectedDate.AddDays(6);

            if (employeeDetail)
            {
                // Materialized to a list so the Contains in the next query can be sent to the
                // database as a set of ids. It limits entries to employees assigned to the
                // department, while the template filter limits them to the department's own
                // shifts.
                List<int> empDepts = (from x in _context.EmployeeDepartments where x.DepartmentID == departmentId select x.EmployeeID).ToList();

                // Only approved entries on unsealed shifts are kept. Unless inActive is true,
                // employees whose ADPStatus is not "a" in any letter case are dropped. Ordering by
                // last name fixes the order in which employee rows are first created.
                var GetEmployeeList = (from e in _context.Employees
                                       join ps in _context.ProposedScheduleEntries
                                       on e.EmployeeID equals ps.EmployeeID

                                       join s in _context.Shifts on ps.ShiftID equals s.ShiftId

                                       join stm in _context.ShiftTimings on s.ShiftTimingId equals stm.ShiftTimingId

                                       join ss in _context.ShiftSpecifications on stm.ShiftSpecificationId equals ss.ShiftSpecificationId

                                       join st in _context.ScheduleTemplates on s.TemplateId equals st.TemplateId

                                       where empDepts.Contains(ps.EmployeeID)
                                           && st.DepartmentId == departmentId
                                           && s.DateSealed == null
                                           && ps.IsApproved
                                           && DbFunctions.TruncateTime(ps.StartDate) >= DbFunctions.TruncateTime(selectedDate)
                                           && DbFunctions.TruncateTime(ps.StartDate) <= DbFunctions.TruncateTime(addedDate)
                                           && (inActive || e.ADPStatus.ToLower().Equals("a"))


                                       select new
                                       {
                                           EmployeeID = e.EmployeeID,
                                           LastName = e.LastName,
                                           Name = e.FirstName + " " + e.LastName,
                                           StartTime = stm.StartTime,
                                           EndTime = stm.EndTime,
                                           StartDate = ps.StartDate,
                                           ShiftSpecificationName = ss.ShiftSpecificationName
                                       }).OrderBy(x => x.LastName);

                foreach (var employee in GetEmployeeList)
                {
                    List<IDaysOfWeekValues> DaysOfWeekEmployees = new List<IDaysOfWeekValues>();
                    DaysOfWeekValues DaysOfWeek = new DaysOfWeekValues();

                    // Shift times are placed on a fixed date so they can be formatted as 12-hour
                    // clock text and subtracted from each other.
                    DateTime st = new DateTime(1900, 1, 1, employee.StartTime.Hours, employee.StartTime.Minutes, employee.StartTime.Seconds);
                    DateTime et = new DateTime(1900, 1, 1, employee.EndTime.Hours, employee.EndTime.Minutes, employee.EndTime.Seconds);
                    DaysOfWeek.DayName = employee.StartDate.DayOfWeek.ToString();
                    DaysOfWeek.DayValue = st.ToString("h:mm tt") + " - " + et.ToString("h:mm tt");
                    // A shift whose end hour is before its start hour runs past midnight. For
                    // 22:00 to 06:00 the end moves to the next day, giving 8 hours instead of -16.
                    if (et.Hour < st.Hour)
                        et = et.AddDays(1);
                    TimeSpan ts = et - st;
                    DaysOfWeek.schedhours = ts.TotalHours;
                    // Employee rows are keyed by employee id and shift specification, so one
                    // employee with two specifications gets two rows.
                    var available_tempDepartmentList = DepartmentList.Find(x => x.ID == employee.EmployeeID && x.ShiftSpecificationName.Equals(employee.ShiftSpecificationName));

                    if (available_tempDepartmentList != null)
                    {
                        // Several entries on the same weekday for the same row are merged. The
                        // time range is appended after a comma and the hours are added, so two
                        // 4-hour shifts on a Tuesday give 8.
                        var available_tempDaysOfWeekList = available_tempDepartmentList.DaysOfWeekEmployees.Find(x => x.DayName.Equals(DaysOfWeek.DayName));
                        if (available_tempDaysOfWeekList == null)
                        {
                            available_tempDepartmentList.DaysOfWeekEmployees.Add(DaysOfWeek);
                        }
                        else
                        {
                            available_tempDaysOfWeekList.DayValue += ", " + st.ToString("h:mm tt") + " - " + et.ToString("h:mm tt");
                            available_tempDaysOfWeekList.schedhours += ts.TotalHours;
                        }
                    }
                    else
                    {
                        DaysOfWeekEmployees.Add(DaysOfWeek);
                        // Employee rows leave TemplateName and DaysOfWeek empty and set no start
                        // or end time. ShiftName carries the employee's full name.
                        ShiftByDepartment ShiftDepartment = new ShiftByDepartment()
                        {
                            TemplateName = string.Empty,
                            ID = employee.EmployeeID,
                            ShiftName = employee.Name,
                            ShiftSpecificationName = employee.ShiftSpecificationName,
                            DaysOfWeek = String.Empty,
                            DaysOfWeekEmployees = DaysOfWeekEmployees
                        };
                        DepartmentList.Add(ShiftDepartment);
                    }
                }

            }

            // A shift qualifies when it is unsealed and selectedDate falls between its template's
            // start and end dates. The seven-day window is not applied to the shifts themselves.
            var GetShiftByDepartmentList = (from ss in _context.ShiftSpecifications
                                            join stm in _context.ShiftTimings on ss.ShiftSpecificationId equals stm.ShiftSpecificationId
                                            join s in _context.Shifts on stm.ShiftTimingId equals s.ShiftTimingId
                                            join st in _context.ScheduleTemplates on s.TemplateId equals st.TemplateId
                                            where ((departmentId == null) || (st.DepartmentId == departmentId))
                                                && s.DateSealed == null
                                                && DbFunctions.TruncateTime(selectedDate) >= DbFunctions.TruncateTime(st.StartDate)
                                                && DbFunctions.TruncateTime(selectedDate) <= DbFunctions.TruncateTime(st.EndDate)
                                            select new
                                            {
                                                TemplateName = st.TemplateName,
                                                ShiftId = s.ShiftId,
                                                ShiftName = s.ShiftName,
                                                StartTime = stm.StartTime,
                                                EndTime = stm.EndTime,
                                                ShiftSpecificationName = ss.ShiftSpecificationName,
                                                DaysOfWeek = s.DaysOfWeek
                                            });

            foreach (var shiftByDepartment in GetShiftByDepartmentList)
            {
                // One query per shift collects that shift's approved entries in the week window,
                // ordered by last name. There is no active-status filter here, so inactive
                // employees still appear in these name lists.
                var CalShift = (from s in _context.Employees
                                join ps in _context.ProposedScheduleEntries
                                on s.EmployeeID equals ps.EmployeeID
                                where ps.ShiftID == shiftByDepartment.ShiftId
                                    && DbFunctions.TruncateTime(ps.StartDate) >= DbFunctions.TruncateTime(selectedDate)
                                    && DbFunctions.TruncateTime(ps.StartDate) <= DbFunctions.TruncateTime(addedDate)
                                    && ps.IsApproved

                                select new
                                {
                                    EmployeeName = s.FirstName + " " + s.LastName,
                                    LastName = s.LastName,
                                    StartDate = ps.StartDate
                                }).OrderBy(x => x.LastName);


                List<IDaysOfWeekValues> DaysOfWeekEmployeesList = new List<IDaysOfWeekValues>();

                foreach(var employee in CalShift)
                {
                    DaysOfWeekValues Dep = new DaysOfWeekValues();
                    // Entries are grouped by weekday name. A second employee on the same day is
                    // appended after a comma and space, so each day lists its names in last-name
                    // order. No scheduled hours are computed for shift rows.
                    IDaysOfWeekValues FindDayInWeek = DaysOfWeekEmployeesList.Find(x => x.DayName.Equals(employee.StartDate.DayOfWeek.ToString()));
                    if(FindDayInWeek == null)
                    {
                        Dep.DayName = employee.StartDate.DayOfWeek.ToString();
                        Dep.DayValue = employee.EmployeeName;
                        DaysOfWeekEmployeesList.Add(Dep);
                    }
                    else
                    {
                       FindDayInWeek.DayValue +=  (", " +employee.EmployeeName);
                           
                    }
                   
                }
                // Shift rows carry the template name, shift id, start and end times and the
                // shift's own DaysOfWeek text. Because they are added after the employee loop,
                // lookups by ID in that loop never meet them.
                ShiftByDepartment dep = new ShiftByDepartment()
                {
                    TemplateName = shiftByDepartment.TemplateName,
                    ID = shiftByDepartment.ShiftId,
                    ShiftName = shiftByDepartment.ShiftName,
                    StartTime = shiftByDepartment.StartTime,
                    EndTime = shiftByDepartment.EndTime,
                    ShiftSpecificationName = shiftByDepartment.ShiftSpecificationName,
                    DaysOfWeek = shiftByDepartment.DaysOfWeek,
                    DaysOfWeekEmployees = DaysOfWeekEmployeesList                
                };
                DepartmentList.Add(dep);
            }       


            // The list is empty when employee detail is off and no shift matches.
            return DepartmentList;
        }
    }
}
