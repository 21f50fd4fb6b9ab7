/*
 * Builds a weekly report of active employees and their approved, unsealed proposed shifts, with
 * one entry per employee. A single query joins employees, proposed schedule entries, shifts, shift
 * timings and shift specifications, filters them and sorts them by last name. The loop then folds
 * the rows into per-employee entries whose shifts are grouped under weekday names. The first row
 * for an employee also loads their department list and home department name. When requested, the
 * finished list is reordered so that employees sharing a home department sit together.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MelnoLio.Abstraction.Reports;


namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        public List<IEmployeesAndShifts> GetAllEmployeesAndShifts(DateTime selectedDate, bool IsGroupbyDepartment)
        {
            // The window runs from selectedDate through six days later, and both ends are compared
            // on the date part only. That makes seven calendar days inclusive, for example the 1st
            // through the 7th.
            DateTime addedDate = selectedDate.AddDays(6);
            List<IEmployeesAndShifts> EmployeesAndShiftdetails = new List<IEmployeesAndShifts>();
            // These are inner joins, so an entry is dropped unless its shift, timing and
            // specification all exist. The filter keeps shifts that have no DateSealed, are
            // approved, start inside the window and belong to employees whose ADPStatus is "a" in
            // any letter case.
            var Employees = (from e in _context.Employees
                             join ps in _context.ProposedScheduleEntries
                             on e.EmployeeID equals ps.EmployeeID
                             join s in _context.Shifts
                             on ps.ShiftID equals s.ShiftId
                             select new
                             {
                                 ps.StartDate,
                                 e,
                                 s.ShiftName,
                                 s.ShiftTimingId,
                                 s.TemplateId,
                                 s.DateSealed,
                                 s.ScheduleTemplate,
								 ps.IsApproved
							 }).Join(_context.ShiftTimings,
                                   s => s.ShiftTimingId,
                             stm => stm.ShiftTimingId,
                             (s, stm) => new
                             {
                                 s,
                                 stm
                             }).Join(_context.ShiftSpecifications,
                                         stm => stm.stm.ShiftSpecificationId,
                                         ss => ss.ShiftSpecificationId,
                                         (stm, ss) => new
                                         {
                                             stm,
                                             ss.ShiftSpecificationName
                                         }).Where(x => x.stm.s.DateSealed == null && (DbFunctions.TruncateTime(x.stm.s.StartDate) >= DbFunctions.TruncateTime(selectedDate) && DbFunctions.TruncateTime(x.stm.s.StartDate) <= DbFunctions.TruncateTime(addedDate) && x.stm.s.e.ADPStatus.ToLower().Equals("a") && x.stm.s.IsApproved == true))
                                         .Select(x => new
                                         {
                                             EmployeeID = x.stm.s.e.EmployeeID,
                                             LastName = x.stm.s.e.LastName,
                                             HomeDepartment = x.stm.s.e.HomeDepartment,
                                             Name = x.stm.s.e.FirstName + " " + x.stm.s.e.LastName,
                                             DOB = x.stm.s.e.DOB,
                                             ShiftName = x.stm.s.ShiftName,
                                             StartTime = x.stm.stm.StartTime,
                                             EndTime = x.stm.stm.EndTime,
                                             StartDate = x.stm.s.StartDate,
                                             ShiftSpecificationName = x.ShiftSpecificationName,
                                             AssignedDepartment = x.stm.s.ScheduleTemplate.Department.DepartmentName


                                         }).OrderBy(x => x.LastName).ToList();

            // Rows arrive sorted by last name, so entries are created in the order each employee
            // is first seen.
            foreach (var employee in Employees)
            {
                // This one-element list holds only the current row's shift, with its times turned
                // into strings by ToString.
                List<IShifts> shiftdetails = new List<IShifts>()
                {
                    new Shifts()
                    {
                        Date = employee.StartDate,
                        ShiftName = employee.ShiftName,
                        StartTime = employee.StartTime.ToString(),
                        EndTime = employee.EndTime.ToString(),
                        DepartmentName = employee.AssignedDepartment
                    }
                };

                // The one-day list is used only when this row creates a new employee entry.
                List<IDaysOfWeeklstValues> DaysofShift = new List<IDaysOfWeeklstValues>();
                DaysofShift.Add(new DaysOfWeeklstValues()
                {
                    DayName = employee.StartDate.DayOfWeek.ToString(),
                    DayValue = shiftdetails
                });

                var list = DaysofShift;
                // Rows are matched to existing entries by EmployeeID, so an employee with several
                // shifts gets a single entry.
                var expectedempandshift = EmployeesAndShiftdetails.Find(emp => emp.EmployeeID == employee.EmployeeID);
                if (expectedempandshift != null)
                {
                    // Days are matched by weekday name. Because the window is exactly seven days,
                    // each weekday name stands for one date.
                    var expectedshift = expectedempandshift.Shifts.Find(emp => emp.DayName == employee.StartDate.DayOfWeek.ToString());
                    if (expectedshift == null)
                    {
                        // The row's own list becomes that day's DayValue, and later shifts on the
                        // same weekday are appended to it.
                        expectedempandshift.Shifts.Add(new DaysOfWeeklstValues()
                        {
                            DayName = employee.StartDate.DayOfWeek.ToString(),
                            DayValue = shiftdetails
                        });
                    }
                    else
                    {
                        // The element added is the single shift built for this row.
                        expectedshift.DayValue.Add(shiftdetails[0]);
                    }
                }
                else
                {
                    string separator = ", ";

                    // Department names come from the employee's EmployeeDepartments links and are
                    // joined with ", ". The result is an empty string when the employee has no
                    // linked departments.
                    string departmentNames = string.Join(separator, _context.EmployeeDepartments.Where(x => x.EmployeeID == employee.EmployeeID && x.Department != null).OrderBy(ed => ed.Department.DepartmentName).Select(x => x.Department.DepartmentName).Distinct().ToArray());

                    // The home department is found by matching the employee's HomeDepartment
                    // against each department's ADPCode.
                    var department = _context.Departments
                                                  .Where(d => d.ADPCode == employee.HomeDepartment).FirstOrDefault();
                    string homeDepartmentName = department != null ? department.DepartmentName : "*None*";

                    // Age is the difference in years, minus one if today's day-of-year is before
                    // the birth day-of-year. For example, someone born in 1990 on day 200, checked
                    // on day 150 of 2024, gets 2024 - 1990 - 1 = 33. A missing DOB gives 0.
                    EmployeesAndShiftdetails.Add(new EmployeesAndShifts()
                    {
                        EmployeeID = employee.EmployeeID,
                        EmployeeName = employee.Name,
                        Age = employee.DOB.HasValue ? (DateTime.Now.DayOfYear >= employee.DOB.Value.DayOfYear ? DateTime.Now.Year - employee.DOB.Value.Year : DateTime.Now.Year - employee.DOB.Value.Year - 1) : 0,
                        Shifts = list,
                        DepartmentName = departmentNames,
                        HomeDepartmentName = homeDepartmentName,
                    });
                }
            }

            if (IsGroupbyDepartment)
            {
                // GroupBy keeps each group in the order its home department first appears and
                // keeps the last-name order inside each group. The groups themselves are not
                // sorted by department name.
                var list = EmployeesAndShiftdetails.GroupBy(emp => emp.HomeDepartmentName)
                                                         .Select(g => g.ToList()).ToList();
                List<IEmployeesAndShifts> eplist = new List<IEmployeesAndShifts>();
                foreach(var subGroup in list)
                {
                    foreach(var s in subGroup)
                    {
                        eplist.Add(s);
                    }

                }
                // The list holds the same entries as before, now clustered by home department
                // name.
                EmployeesAndShiftdetails = eplist;
            }
            return EmployeesAndShiftdetails;
        }
    }
}
