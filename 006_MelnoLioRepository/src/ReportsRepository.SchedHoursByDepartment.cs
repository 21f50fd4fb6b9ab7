/*
 * Builds one department's weekly report of scheduled hours for each employee. It checks the
 * department ID, parses the week's start date, and loads the department's employee links sorted by
 * last name. For each employee who has an approved proposed schedule entry, it adds up shift
 * lengths from the schedule query over seven days starting at that date. A single running total,
 * schedHourstoDisplay, is shared by the loop and cleared after each employee.
 */
using MelnoLio.Abstraction.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        public List<EmployeesSchedHoursBYDepartment> GetEmployeesSchedHoursBYDepartment(
             int departmentId, string selectedWeek)
        {
            // A zero or negative ID is rejected before any query runs.
            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            double schedHourstoDisplay = 0;
            TimeSpan utilLeaveviewDatetimediff;
            List<EmployeesSchedHoursBYDepartment> lst = new List<EmployeesSchedHoursBYDepartment>();
            List<EmployeeDepartment> employeedepartment = _context.EmployeeDepartments
                    .Where(items => items.DepartmentID == departmentId).OrderBy(x => x.Employee.LastName).ToList();

            // Only month/day/year text is accepted, and one-digit months and days need no leading
            // zero; any other text throws.
            if (!DateTime.TryParseExact(selectedWeek, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime selectedweek))
            {
                throw new Exception("Working Week is inappropriate");
            }

            if (employeedepartment == null)
            {
                throw new KeyNotFoundException("No such DepartmentId exist in a system.");
            }

            foreach (EmployeeDepartment employeedepartments in employeedepartment)
            {
                var lstemployeedetails = _context.Employees
                    .FirstOrDefault(items => items.EmployeeID == employeedepartments.EmployeeID);

                if (lstemployeedetails != null)
                {
                    // The approved entry only decides whether hours are counted; nothing from it
                    // but the employee ID is used.
                    var lstPropSchedEntry = _context.ProposedScheduleEntries
                        .FirstOrDefault(items => items.EmployeeID == lstemployeedetails.EmployeeID
                            && items.IsApproved == true);

                    if (lstPropSchedEntry != null)
                    {
                        // Covers the parsed date plus the next six days, so the parsed date should
                        // be the first day of the week.
                        for (int cnt = 0; cnt < 7; cnt++)
                        {
                            var lstSchedule = _context.Schedule_GetByDateOccursAndDepartmentID(
                                        selectedweek.AddDays(cnt), departmentId).Where(
                                        items => items.EmployeeID == lstPropSchedEntry.EmployeeID).ToList();

                            foreach (var items in lstSchedule)
                            {
                                // Both times are put on the same fixed date, so only the time of
                                // day counts toward the length.
                                var viewtime = new System.DateTime(1900, 1, 1, items.StartDate.Hour, items.StartDate.Minute, items.StartDate.Second);
                                var viewtime1 = new System.DateTime(1900, 1, 1, items.EndDate.Hour, items.EndDate.Minute, items.EndDate.Second);

                                // An end hour earlier than the start hour is taken as an overnight
                                // shift, for example 22:00 to 06:00 becomes 06:00 the next day,
                                // giving 8 hours.
                                if (viewtime1.Hour < viewtime.Hour)
                                {
                                    viewtime1 = viewtime1.AddDays(1);
                                }

                                utilLeaveviewDatetimediff = viewtime1 - viewtime;

                                // The total builds across all seven days for the current employee.
                                schedHourstoDisplay = schedHourstoDisplay + utilLeaveviewDatetimediff.TotalHours;

                            }
                        }
                    }
                    // irrespective of a propsched entry, we want to show a record in the final report.
                    var employeesHourRec = new EmployeesSchedHoursBYDepartment
                    {
                        DepartmentID = departmentId,
                        EmployeeID = lstemployeedetails.EmployeeID,
                        EmployeeName = lstemployeedetails.FirstName
                                      + " " + lstemployeedetails.LastName,
                        Schedulehours = schedHourstoDisplay
                    };

                    // Employees whose total is zero or less are left out, so an employee with no
                    // approved entry is never listed. Each employee's total starts again at zero.
                    if (schedHourstoDisplay > 0)
                    {
                        lst.Add(employeesHourRec);
                    }
                    schedHourstoDisplay = 0;

                }
            }

            // The list is empty when no employee has any counted hours.
            return lst;
        }
    }
}
