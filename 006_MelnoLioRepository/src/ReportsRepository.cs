/*
 * Builds a department staffing report. It checks that the department id is valid and exists, then
 * joins employees to their department assignments. For each matching employee it makes two more
 * queries, one for blackout shift times and one for recent active vacations, and turns each into
 * comma-separated text. It then works out the employee's age and returns the rows sorted by last
 * name. The constructor keeps the database context and builds an IssueRepository on that same
 * context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelnoLio.Abstraction.Reports;
using MelnoLio.Abstraction.Issue;
using MelnoLio.Repository;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        private readonly HRMSEntities _context;
        private IssueRepository issueRepository;
        private List<RainDelayMaster> _enableIssueDeskEntries = new List<RainDelayMaster>();

        private Employee _currentEmployee;
        private List<Punch> _punches;
        private TemptblWorkAssignment _workAssignment;
        private List<ScheduleEntry> _scheduleEntries;
        private Department _homeDepartment;
        private double _totalHours;
        public ReportsRepository(HRMSEntities context)
        {
            _context = context;
            // The IssueRepository receives this repository's own context, so both work through one
            // context instance.
            issueRepository = new IssueRepository(_context);
        }

        public List<IEmployeesByDepartmentReport> GetEmployeesByDepartment(int departmentId)
        {
            // Zero and negative ids are rejected before any database access, with
            // KeyNotFoundException rather than an argument exception.
            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            var department = _context.Departments.FirstOrDefault(x => x.DepartmentId == departmentId);
            // A positive id with no matching department also throws, so an empty list only means
            // the department has no assigned employees.
            if (department == null)
            {
                throw new KeyNotFoundException("No such department exist in a system.");
            }
            // The query is deferred and runs when the foreach below enumerates it. Each employee
            // it yields then triggers two further queries.
            var employeesAssignedToDepartment = (from e in _context.Employees
                                                join ed in _context.EmployeeDepartments on e.EmployeeID equals ed.EmployeeID
                                                select new { emp = e, empdep = ed }).Where(x => x.empdep.DepartmentID == departmentId).Select(x => new
                                                {
                                                    EmployeeID = x.emp.EmployeeID,
                                                    FirstName = x.emp.FirstName,
                                                    MiddleName = x.emp.MiddleName,
                                                    LastName = x.emp.LastName,
                                                    DOB = x.emp.DOB,
                                                    Rating = x.emp.Rating,
                                                    Phone = x.emp.Phone,
                                                    CellPhone = x.emp.CellPhone,
                                                    SeasonEndDate = x.emp.SeasonEndDate
                                                });


            var employeesByDepartmentReport = new List<IEmployeesByDepartmentReport>();
            foreach (var employee in employeesAssignedToDepartment)
            {
                //Get employee's unavailability times.
                var unavailableDateTimes = (from b in _context.Blackouts

                                            join st in _context.ShiftTimings
                                            on b.ShiftTimingId equals st.ShiftTimingId

                                            select new { bout = b, stm = st }

                                            ).Where(x => x.bout.EmployeeID == employee.EmployeeID)
                                            .Select(x => new
                                            {


                                                DayOfWeek = x.bout.DayOfWeek,
                                                StartTime = x.stm.StartTime,
                                                EndTime = x.stm.EndTime

                                            });
                string unavailibilityString = string.Empty;
                foreach (var item in unavailableDateTimes)
                {
                    // Any end time whose text contains "59", such as 23:59:00, makes the entry
                    // read "All day on Mondays" and ignores the start time.
                    if (item.EndTime.ToString().IndexOf("59") > -1)
                    {
                        unavailibilityString += ", All day on " + item.DayOfWeek + "s";
                    }
                    else
                    {
                        // Times go through 24-hour text and come back as lower-cased 12-hour text.
                        // For example, 13:00 becomes "13:00", is parsed, and is shown as
                        // "01:00pm", giving ", Tuesdays from 01:00pm to 03:30pm".
                        unavailibilityString += ", " + item.DayOfWeek + "s from " + DateTime.ParseExact(item.StartTime.ToString("hh\\:mm"), "HH:mm", null).ToString("hh:mmtt").ToLower() + " to " + DateTime.ParseExact(item.EndTime.ToString("hh\\:mm"), "HH:mm", null).ToString("hh:mmtt").ToLower();
                    }
                }


                //Get employee's active vacation dates ending within the past 6 months or later.
                var now = DateTime.Now.AddMonths(-6).Date;
                // The cutoff is midnight six months before today. Active vacations ending on or
                // after it are listed, including ones that have not started yet.
                var vacationDates = _context.Vacations.Where(x => x.EmployeeId == employee.EmployeeID && x.IsActive == true && x.EndDate >= now).Select(x => new { x.StartDate, x.EndDate });

                string vacationDatesString = string.Empty;
                foreach (var vacationDate in vacationDates)
                {
                    // ToShortDateString formats with the current culture, so the date layout
                    // depends on the server's settings.
                    vacationDatesString += ", " + vacationDate.StartDate.ToShortDateString() + " - " + vacationDate.EndDate.ToShortDateString();
                }
                IEmployeesByDepartmentReport employeeDetail = new EmployeesByDepartmentReport
                {
                    EmployeeID = employee.EmployeeID,
                    FirstName = employee.FirstName ?? string.Empty,
                    MiddleName = employee.MiddleName ?? string.Empty,
                    LastName = employee.LastName ?? string.Empty,
                    Age = !employee.DOB.HasValue ? 0 : (DateTime.Now.DayOfYear >= employee.DOB.Value.DayOfYear ? DateTime.Now.Year - employee.DOB.Value.Year : DateTime.Now.Year - employee.DOB.Value.Year - 1),
                    Rating = employee.Rating ?? string.Empty,
                    Phone = employee.Phone ?? string.Empty,
                    CellPhone = employee.CellPhone ?? string.Empty,
                    UnAvailTime = !string.IsNullOrEmpty(unavailibilityString) ? unavailibilityString.Remove(0, 2) : string.Empty,
                    Vacation = !string.IsNullOrEmpty(vacationDatesString) ? vacationDatesString.Remove(0, 2) : string.Empty,
                    EndDate = employee.SeasonEndDate
                };

                employeesByDepartmentReport.Add(employeeDetail);
            }

            // Sorting happens in memory after all rows are built. Null last names were already
            // turned into empty strings, so those rows sort first.
            var resultByDepartment = employeesByDepartmentReport.OrderBy(x => x.LastName).ToList();

            return resultByDepartment;
        }
    }
}
