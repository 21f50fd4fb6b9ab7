/*
 * Builds a weekly shift report grouped by department for the week that starts at selectedDate.
 * When employee detail is requested, rows from an employee-shift stored procedure are first folded
 * into one entry per employee, and each weekday carries its time ranges and scheduled hours. Then
 * each shift from a second stored procedure becomes one entry, listing for each weekday the names
 * of employees with approved proposed schedule entries that week. Both passes fill the same
 * department list, so a department's employee entries come before its shift entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using MelnoLio.Abstraction.Reports;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository: IReportsRepository
    {
        /// <summary>
        /// A DeptartmentId of 0 turns off the department filter in both passes. inActive goes only
        /// to the employee procedure, and employeeDetail decides whether that first pass runs at
        /// all.
        /// </summary>
        public List<IShiftByAllDepartment> GetShiftsByAllDepartment(DateTime selectedDate, bool employeeDetail, bool inActive, int DeptartmentId)
        {
            try
            {
                List<IShiftByAllDepartment> lstShiftByAllDepartment = new List<IShiftByAllDepartment>();
                // This is six days, not seven, because the approved-entry query compares truncated
                // dates inclusively at both ends. selectedDate through selectedDate+6 therefore
                // covers seven calendar days.
                DateTime addedDate = selectedDate.AddDays(6);
                DateTime startDate = default(DateTime);
                DateTime endDate = default(DateTime);
                TimeSpan ts = default(TimeSpan);

                if (employeeDetail)
                {
                    DateTime endEmployeeDate = selectedDate.AddDays(7);
                    // Rows are kept when their department matches, or all rows are kept when
                    // DeptartmentId is 0.
                    List<SP_GetEmpShiftsByAllDepartment_Result> lstEmployee = _context.SP_GetEmpShiftsByAllDepartment(selectedDate, endEmployeeDate, inActive).Where(x=> (x.DepartmentId == DeptartmentId || DeptartmentId==0)).ToList();
                    foreach (SP_GetEmpShiftsByAllDepartment_Result employee in lstEmployee)
                    {
                        List<IDaysOfWeekValues> lstDaysOfWeekValue = new List<IDaysOfWeekValues>();
                        DaysOfWeekValues daysOfWeekValue = new DaysOfWeekValues();
                        if (employee.StartTime != null)
                        {
                            // Both times are pinned to the same fixed date, so only the time of
                            // day matters for formatting and subtraction.
                            startDate = new DateTime(1900, 1, 1, employee.StartTime.Value.Hours, employee.StartTime.Value.Minutes, employee.StartTime.Value.Seconds);
                            endDate = new DateTime(1900, 1, 1, employee.EndTime.Value.Hours, employee.EndTime.Value.Minutes, employee.EndTime.Value.Seconds);


                            daysOfWeekValue.DayName = employee.StartDate.Value.DayOfWeek.ToString();
                            // The "h:mm tt" format gives text such as "9:00 AM - 5:00 PM". It is
                            // built before the overnight adjustment below, so that adjustment does
                            // not change it.
                            daysOfWeekValue.DayValue = startDate.ToString(@"h:mm tt") + " - " + endDate.ToString(@"h:mm tt");
                            // An end hour earlier than the start hour marks an overnight shift.
                            // For 10:00 PM to 6:00 AM the end moves to the next day, and 06:00 on
                            // day two minus 22:00 on day one gives 8 hours instead of -16.
                            if (endDate.Hour < startDate.Hour)
                            {
                                endDate = endDate.AddDays(1);
                            }
                            ts = endDate - startDate;
                            daysOfWeekValue.schedhours = ts.TotalHours;
                        }
                        // A department is created the first time one of its rows appears, so the
                        // result lists departments in the order their first rows arrive.
                        IShiftByAllDepartment shiftByAllDepartment = lstShiftByAllDepartment.Find(x => x.DepartmentID == employee.DepartmentId);
                        if (shiftByAllDepartment == null)
                        {
                            shiftByAllDepartment = new ShiftByAllDepartment()
                            {
                                DepartmentID = employee.DepartmentId,
                                DepartmentName = employee.DepartmentName,
                                lstShiftByDepartment = new List<IShiftByDepartment>()
                            };
                            lstShiftByAllDepartment.Add(shiftByAllDepartment);
                        }
                        // Rows whose EmployeeID is null never match, so each such row becomes its
                        // own entry instead of merging with another.
                        IShiftByDepartment shiftByDepartment = shiftByAllDepartment.lstShiftByDepartment.Find(x => employee.EmployeeID != null && x.ID == employee.EmployeeID);
                        if (shiftByDepartment != null)
                        {
                            // Matching is by weekday name, so all rows for one employee on the
                            // same weekday fold into a single day entry.
                            IDaysOfWeekValues existingDaysofWeek = shiftByDepartment.DaysOfWeekEmployees.Find(x => x.DayName == employee.StartDate.Value.DayOfWeek.ToString());
                            if (existingDaysofWeek == null)
                            {
                                shiftByDepartment.DaysOfWeekEmployees.Add(daysOfWeekValue);
                            }
                            else if (employee.StartTime != null)
                            {
                                // A second shift on the same weekday is appended to the text, and
                                // its hours add to the total, so two 4-hour shifts show 8. The
                                // start and end values here come from this row; a row without a
                                // start time adds nothing.
                                existingDaysofWeek.DayValue = existingDaysofWeek.DayValue + ", " + startDate.ToString(@"h:mm tt") + " - " + endDate.ToString(@"h:mm tt");
                                existingDaysofWeek.schedhours += ts.TotalHours;
                            }
                        }
                        else
                        {
                            // DayName is set only when the row had a start time, so a new employee
                            // entry from a row without one starts with an empty day list.
                            if (daysOfWeekValue.DayName != null)
                                lstDaysOfWeekValue.Add(daysOfWeekValue);
                            shiftByDepartment = new ShiftByDepartment()
                            {
                                TemplateName = string.Empty,
                                ID = employee.EmployeeID,
                                ShiftName = employee.Name,
                                ShiftSpecificationName = employee.ShiftSpecificationName,
                                DaysOfWeek = string.Empty,
                                DaysOfWeekEmployees = lstDaysOfWeekValue
                            };
                            shiftByAllDepartment.lstShiftByDepartment.Add(shiftByDepartment);
                        }
                    }

                }
                List<SP_GetShiftsByAllDepartment_Result> lstShiftByDepartment = _context.SP_GetShiftsByAllDepartment(selectedDate).Where(x=> (x.DepartmentId == DeptartmentId || DeptartmentId==0)).ToList();
                foreach (SP_GetShiftsByAllDepartment_Result ShiftByDepartment in lstShiftByDepartment)
                {
                    // The query is deferred and runs once per shift when the foreach below
                    // enumerates it. Ordering by last name fixes the order in which names appear
                    // in each day's text.
                    var lstEmployees = (from e in _context.Employees
                                        join ps in _context.ProposedScheduleEntries on e.EmployeeID equals ps.EmployeeID
                                        where (ps.ShiftID == ShiftByDepartment.ShiftId
                                        && ps.IsApproved == true
                                        && System.Data.Entity.DbFunctions.TruncateTime(ps.StartDate) >= System.Data.Entity.DbFunctions.TruncateTime(selectedDate)
                                        && System.Data.Entity.DbFunctions.TruncateTime(ps.StartDate) <= System.Data.Entity.DbFunctions.TruncateTime(addedDate))
                                        select new { e.LastName, Name = e.FirstName + " " + e.LastName, ps.StartDate }).OrderBy(y => y.LastName);
                    List<IDaysOfWeekValues> lstEmp = new List<IDaysOfWeekValues>();
                    foreach (var employee in lstEmployees)
                    {
                        DaysOfWeekValues daysOfWeekValue = new DaysOfWeekValues();
                        // There is one entry per weekday. The first employee sets the text and
                        // later ones are appended, so two approved entries on a Monday give a
                        // DayValue of both names separated by a comma.
                        IDaysOfWeekValues existingDaysofWeek = lstEmp.Find(x => x.DayName == employee.StartDate.DayOfWeek.ToString());
                        if (existingDaysofWeek == null)
                        {
                            daysOfWeekValue.DayName = employee.StartDate.DayOfWeek.ToString();
                            daysOfWeekValue.DayValue = employee.Name;
                            lstEmp.Add(daysOfWeekValue);
                        }
                        else
                        {
                            existingDaysofWeek.DayValue = existingDaysofWeek.DayValue + ", " + employee.Name;
                        }

                    }

                    // Shift entries carry the shift's own times and TemplateName, while employee
                    // entries set TemplateName and DaysOfWeek to empty strings. A null DaysOfWeek
                    // also becomes an empty string here.
                    IShiftByDepartment shiftByDepartment = new ShiftByDepartment()
                    {
                        TemplateName=ShiftByDepartment.TemplateName,
                        ID = ShiftByDepartment.ShiftId,
                        ShiftName = ShiftByDepartment.ShiftName,
                        StartTime = ShiftByDepartment.StartTime,
                        EndTime = ShiftByDepartment.EndTime,
                        ShiftSpecificationName = ShiftByDepartment.ShiftSpecificationName,
                        DaysOfWeek = ShiftByDepartment.DaysOfWeek ?? string.Empty,
                        DaysOfWeekEmployees = lstEmp

                    };
                    IShiftByAllDepartment shiftByAllDepartment = lstShiftByAllDepartment.Find(x => x.DepartmentID == ShiftByDepartment.DepartmentId);
                    if (shiftByAllDepartment == null)
                    {
                        shiftByAllDepartment = new ShiftByAllDepartment()
                        {
                            DepartmentID = ShiftByDepartment.DepartmentId,
                            DepartmentName = ShiftByDepartment.DepartmentName,
                            lstShiftByDepartment = new List<IShiftByDepartment>()
                        };
                        lstShiftByAllDepartment.Add(shiftByAllDepartment);
                    }
                    // The shift entry is added after any employee entries that the first pass put
                    // in the same department.
                    shiftByAllDepartment.lstShiftByDepartment.Add(shiftByDepartment);
                }
                return lstShiftByAllDepartment;
            }
            catch (Exception ex)
            {
                // The exception is written to the console and then rethrown with throw;, which
                // keeps the original stack trace, so callers still see the failure.
                Console.WriteLine(ex);
                throw;
            }
        }
    }
}
