using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using MelnoLio.Abstraction.Reports;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        /// <summary>
        /// Every proposed entry, approved or not, on a shift of the department's templates that
        /// starts within the seven days from weekStart, in start order.
        /// </summary>
        public List<Abstraction.ScheduleProposal.IProposedScheduleEntry> GetPreviewProsposedSchedule(int departmentId, DateTime weekStart)
        {
            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            var weekEnd = weekStart.AddDays(7);
            var scheduleEntries = _context.ProposedScheduleEntries.Where(s => s.Shift.ScheduleTemplate.DepartmentId == departmentId && s.StartDate >= weekStart && s.StartDate < weekEnd).OrderBy(s => s.StartDate).ToList();

            return scheduleEntries.Select(s => (Abstraction.ScheduleProposal.IProposedScheduleEntry)new Abstraction.ScheduleProposal.ProposedScheduleEntry
            {
                ProposedScheduleEntryID = s.ProposedScheduleEntryID,
                ShiftID = s.ShiftID,
                UserID = s.UserID,
                EmployeeID = s.EmployeeID,
                StartDate = s.StartDate,
                EndDate = s.EndDate,
                IsApproved = s.IsApproved,
                CreateDate = s.CreateDate
            }).ToList();
        }

        /// <summary>
        /// The shifts report of GetShiftsByDepartment for a proposed week: one row per unsealed
        /// shift of the department's templates that cover the week start, with the employees of
        /// every proposed entry of the week, approved or not, listed per weekday in last-name
        /// order.
        /// </summary>
        public List<IShiftByDepartment> GetPreviewProposedSchedules(int departmentId, string selectedWeekStart)
        {
            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
            {
                throw new Exception("Working Week is inappropriate");
            }
            var weekEnd = weekStart.AddDays(7);

            var shifts = (from ss in _context.ShiftSpecifications
                          join stm in _context.ShiftTimings on ss.ShiftSpecificationId equals stm.ShiftSpecificationId
                          join s in _context.Shifts on stm.ShiftTimingId equals s.ShiftTimingId
                          join st in _context.ScheduleTemplates on s.TemplateId equals st.TemplateId
                          where st.DepartmentId == departmentId
                              && s.DateSealed == null
                              && DbFunctions.TruncateTime(weekStart) >= DbFunctions.TruncateTime(st.StartDate)
                              && DbFunctions.TruncateTime(weekStart) <= DbFunctions.TruncateTime(st.EndDate)
                          select new
                          {
                              TemplateName = st.TemplateName,
                              ShiftId = s.ShiftId,
                              ShiftName = s.ShiftName,
                              StartTime = stm.StartTime,
                              EndTime = stm.EndTime,
                              ShiftSpecificationName = ss.ShiftSpecificationName,
                              DaysOfWeek = s.DaysOfWeek
                          }).ToList();
            var shiftIds = shifts.Select(s => s.ShiftId).ToList();

            var employees = (from e in _context.Employees
                             join ps in _context.ProposedScheduleEntries on e.EmployeeID equals ps.EmployeeID
                             where shiftIds.Contains(ps.ShiftID) && ps.StartDate >= weekStart && ps.StartDate < weekEnd
                             select new
                             {
                                 ShiftId = ps.ShiftID,
                                 EmployeeName = e.FirstName + " " + e.LastName,
                                 LastName = e.LastName,
                                 StartDate = ps.StartDate
                             }).OrderBy(x => x.LastName).ToList();

            return shifts.Select(s => (IShiftByDepartment)new ShiftByDepartment
            {
                TemplateName = s.TemplateName,
                ID = s.ShiftId,
                ShiftName = s.ShiftName,
                StartTime = s.StartTime,
                EndTime = s.EndTime,
                ShiftSpecificationName = s.ShiftSpecificationName,
                DaysOfWeek = s.DaysOfWeek,
                DaysOfWeekEmployees = employees.Where(x => x.ShiftId == s.ShiftId).GroupBy(x => x.StartDate.DayOfWeek.ToString())
                    .Select(g => (IDaysOfWeekValues)new DaysOfWeekValues { DayName = g.Key, DayValue = string.Join(", ", g.Select(x => x.EmployeeName)) }).ToList()
            }).ToList();
        }

        /// <summary>
        /// Hours of every department for the seven days from selectedDate, from
        /// SP_DepartmentalDailyHour: one row per department and day, in department and date
        /// order, with the day's name in Day. The totals are the sums of the department's daily
        /// rows.
        /// </summary>
        public List<IDepartmentalDailyHour> GetDepartmentalDailyHour(DateTime selectedDate)
        {
            var rows = _context.SP_DepartmentalDailyHour(selectedDate.Date, selectedDate.Date.AddDays(6)).ToList();

            return rows.GroupBy(r => r.DepartmentName).Select(g => (IDepartmentalDailyHour)new DepartmentalDailyHour
            {
                DepartmentName = g.Key,
                DailyHours = g.Select(r => (IDailyHours)new DailyHours
                {
                    Day = r.Day,
                    REGHours = r.REGHours ?? 0,
                    OTHours = r.OTHours ?? 0,
                    APPRVDHours = r.APPRVDHours ?? 0,
                    DIFFHours = r.DIFFHours ?? 0
                }).ToList(),
                REGTotal = g.Sum(r => r.REGHours ?? 0),
                OTTotal = g.Sum(r => r.OTHours ?? 0),
                APPRVDTotal = g.Sum(r => r.APPRVDHours ?? 0),
                DIFFTotal = g.Sum(r => r.DIFFHours ?? 0)
            }).ToList();
        }

        /// <summary>
        /// The schedule summary grid for every active employee of the department, scheduled or
        /// not (see GetDepartmentalScheduleSummary in ReportsRepository.DepartmentalScheduleSummary.cs).
        /// </summary>
        public List<IDepartmentalScheduleSummary> GetCallAvailability(int departmentId, string selectedWeek)
        {
            return GetDepartmentalScheduleSummary(departmentId, selectedWeek, true);
        }
    }
}
