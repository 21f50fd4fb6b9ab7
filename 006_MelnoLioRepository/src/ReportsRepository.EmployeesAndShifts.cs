/*
 * Builds a one-week shift roster for a department. It joins employees with their approved proposed
 * schedule entries, shifts, timings, specifications and templates. It keeps unsealed shifts that
 * start within seven days of the selected date, for employees whose status is "a". It then groups
 * the rows per employee and, inside each employee, per weekday name. Employees appear in the order
 * of their earliest matching shift, because rows arrive sorted by start date.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Transactions;
using MelnoLio.Abstraction.Reports;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        public List<IEmployeesAndShifts> GetEmployeesAndShifts(int departmentId, DateTime selectedDate)
        {
            // Zero or negative ids are rejected before any query runs.
            if (departmentId <= 0) { throw new KeyNotFoundException("Deparment Id should not be less than equal to 0."); }
            var obj = new List<IEmployeesAndShifts>();
            // The window is inclusive and compares dates only, through TruncateTime: a selected
            // Monday covers shifts through the following Sunday.
            DateTime addedDate = selectedDate.AddDays(6);
            // The query is deferred and runs once the foreach enumerates it.
            var list = _context.Employees.Join(_context.ProposedScheduleEntries, e => e.EmployeeID, ps => ps.EmployeeID, (e, ps) => new { e, ps })
                .Join(_context.Shifts, ps => ps.ps.ShiftID, s => s.ShiftId, (ps, s) => new { ps.ps.StartDate, ps.e, ps.ps, s.ShiftName, s.ShiftTimingId, s.TemplateId, s.DateSealed })
                .Join(_context.ShiftTimings, s => s.ShiftTimingId, stm => stm.ShiftTimingId, (s, stm) => new { s, stm })
                .Join(_context.ShiftSpecifications, stm => stm.stm.ShiftSpecificationId, ss => ss.ShiftSpecificationId, (stm, ss) => new { stm, ss.ShiftSpecificationName })
                .Join(_context.ScheduleTemplates, s => s.stm.s.TemplateId, st => st.TemplateId, (s, st) => new { s, st.DepartmentId })
                .Where(x => x.s.stm.s.DateSealed == null && x.DepartmentId == departmentId && x.s.stm.s.ps.IsApproved
                && DbFunctions.TruncateTime(x.s.stm.s.StartDate) >= DbFunctions.TruncateTime((DateTime?)selectedDate)
                && DbFunctions.TruncateTime(x.s.stm.s.StartDate) <= DbFunctions.TruncateTime((DateTime?)addedDate)
                && x.s.stm.s.e.ADPStatus.ToLower().Equals("a"))
                .Select(x => new { x.s.stm.s.e.EmployeeID, Name = x.s.stm.s.e.FirstName + " " + x.s.stm.s.e.LastName ,x.s.stm.s.e.DOB ,x.s.stm.s.ShiftName, x.s.stm.stm.StartTime, x.s.stm.stm.EndTime, x.s.stm.s.StartDate, x.s.ShiftSpecificationName })
                .OrderBy(x => x.StartDate);
            foreach (var employee in list)
            {
                // Each row becomes a one-shift list, reused as the DayValue of a new day entry.
                var dateToEmployeeShifts = new List<IShifts>()
                {
                    new Shifts()
                    {
                        Date = employee.StartDate,
                        ShiftName = employee.ShiftName,
                        StartTime = employee.StartTime.ToString(),
                        EndTime = employee.EndTime.ToString()
                    }
                };
                List<IDaysOfWeeklstValues> daysOfWeeklst = new List<IDaysOfWeeklstValues>();
                daysOfWeeklst.Add(new DaysOfWeeklstValues()
                {
                    DayName = employee.StartDate.DayOfWeek.ToString(),
                    DayValue = dateToEmployeeShifts
                });
                // This is a linear search over already grouped employees, repeated for every row.
                var isEmployeeExist = obj.Find(i => i.EmployeeID == employee.EmployeeID);
                if (isEmployeeExist != null)
                {
                    // Days are matched by weekday name alone. Because the window spans seven
                    // consecutive days, each name stands for exactly one date.
                    var isEmployeeDateExist = isEmployeeExist.Shifts.Find(i => i.DayName == employee.StartDate.DayOfWeek.ToString());
                    if (isEmployeeDateExist == null)
                    {
                        isEmployeeExist.Shifts.Add(new DaysOfWeeklstValues()
                        {
                            DayName = employee.StartDate.DayOfWeek.ToString(),
                            DayValue = dateToEmployeeShifts
                        });
                    }
                    else {
                        // Further shifts on the same day are appended in start-date order.
                        isEmployeeDateExist.DayValue.Add(dateToEmployeeShifts[0]);
                    }
                    // This skips adding a second entry for an employee already grouped.
                    continue;
                }
                obj.Add(new EmployeesAndShifts()
                {
                    EmployeeID = employee.EmployeeID,
                    EmployeeName = employee.Name,
                    Age = !employee.DOB.HasValue ? 0 : DateTime.Now.DayOfYear >= employee.DOB.Value.DayOfYear ? DateTime.Now.Year - employee.DOB.Value.Year : DateTime.Now.Year - employee.DOB.Value.Year - 1,
                    Shifts = daysOfWeeklst,
                });
            }
            // The list is empty when no rows match.
            return obj;
        }
    }
}
