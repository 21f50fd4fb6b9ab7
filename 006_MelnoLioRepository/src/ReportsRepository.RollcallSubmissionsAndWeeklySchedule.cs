/*
 * Builds report data for a department: a day's roll call, the days on which roll calls were
 * submitted, employees still punched in, and a week of schedules. GetDailyRollcallsubmisson reads
 * the day's saved submissions and returns them as stored if they are marked submitted. Otherwise
 * it rebuilds the rows from GetDailyRollcall and takes break times from the saved rows. It then
 * keeps one row per employee name. GetMinorEmployeeName recomputes the star prefix on a starred
 * name from the employee's birth date, and GetWeeklyEmployeeSchedule builds one seven-day row per
 * scheduled employee and groups the rows by home department.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoLio.Abstraction.Reports;
using System.Data.Entity;
using MelnoLio.Abstraction.Issue;
using System.Data.Entity.Validation;
using System.Web;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        /// <summary>
        /// gets the mainor employee name instead of the original employee name.
        /// </summary>
        /// <param name="empName"></param>
        /// <returns></returns>
        public string GetMinorEmployeeName(string empName)
        {
            // The input name is the fallback, so a name with no star, no matching employee or any
            // exception comes back unchanged.
            var name = empName;
            try
            {
                // A starred name is expected as marker, first name, last name separated by single
                // spaces, e.g. "* Ann Lee" gives Ann and Lee; fewer tokens throw an index error,
                // which the empty catch swallows.
                if (empName.Contains("*"))
                {
                    var EmployeeName = empName.Split(' ');
                    var fname = EmployeeName[1];
                    var lname = EmployeeName[2];
                    // This matches an active employee with the same first name and the same last
                    // name, and uses the first hit.
                    var emp1 = _context.Employees.Where(e => e.FirstName == fname && ( e.LastName == lname && e.IsActive==true)).FirstOrDefault();
                    if (emp1 != null)
                    {
                        // Age in whole years comes from adding the elapsed days since birth to 1
                        // Jan 1900 and subtracting 1900 from the year. E.g. a birth 15.5 years ago
                        // lands in mid-1915, giving 15. A null DOB falls back to
                        // DateTime.MinValue, which gives a very large age and so the adult format.
                        DateTime registrationDate = new DateTime(1900, 01, 01);
                        registrationDate = registrationDate.AddDays((DateTime.Now - emp1.DOB.GetValueOrDefault()).TotalDays);
                        int Age = registrationDate.Year - 1900;
                        // Under 16 gets "** " and under 18 gets "* ", both with a trailing space;
                        // adults get a leading space and no star, so the result is always rebuilt
                        // from the split tokens.
                        if (Age < 16)
                            name = string.Format("** {0} {1} ", fname, lname);
                        else if (Age < 18)
                            name = string.Format("* {0} {1} ", fname, lname);
                        else
                        {
                            name = string.Format(" {0} {1}", fname, lname);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            // Any failure, including the database query, is ignored and the original string is
            // returned.
            return name;
        }

        /// <summary>
        /// Gets the Dailyrollcalls submitted list
        /// </summary>
        /// <returns></returns>
        public List<IDailyRollcallItem> GetDailyRollcallsubmisson( int _departmentId, DateTime reportTime)
        {

            var items = new List<IDailyRollcallItem>();

            // Matches rows whose creation date falls on the same calendar day as reportTime,
            // comparing dates only, for the one department, and drops deletion entries
            // case-insensitively. If nothing matches, the method returns an empty list without
            // calling GetDailyRollcall.
            var _rollcallsubmission = _context.RollCallSubmissions.Where(i => (DbFunctions.TruncateTime(i.CreatedDate) == DbFunctions.TruncateTime(reportTime))
                                                                                && i.DepartmentId == _departmentId
                                                                                && i.ShiftEntryType.ToLower() != "deletion"
                                                                         ).ToList();
            if (_rollcallsubmission.Count != 0)
            {
                // Only the first row's IsSubmit flag decides whether the whole day is treated as
                // submitted.
                if (_rollcallsubmission[0].IsSubmit == true)
                {
                    foreach (var dr in _rollcallsubmission)
                    {

                        // IsCheckedIn.Value and IsSubmit.Value throw if the stored value is null.
                        // A row with no check-in time is reported as a "Deletion" entry, and
                        // missing times become DateTime.MinValue.
                        var item = new DailyRollcallItem()

                        {
                            RollcallSubid = dr.RollcallSubid,
                            Userid = dr.Userid,
                            Employeename = dr.Employeename.Contains("*") ? GetMinorEmployeeName(dr.Employeename) : dr.Employeename,
                            Departmentname = dr.Departmentname,
                            IsCheckedIn = dr.IsCheckedIn.Value,
                            ShiftTimes = dr.ShiftTimes,
                            CheckInTime = dr.CheckInTime != null ? (DateTime)dr.CheckInTime : DateTime.MinValue,
                            CheckOutTime = dr.CheckOutTime != null ? (DateTime)dr.CheckOutTime : DateTime.MinValue,
                            BreakOutTime = dr.BreakOutTime != null ? (DateTime)dr.BreakOutTime : DateTime.MinValue,
                            BreakInTime = dr.BreakInTime != null ? (DateTime)dr.BreakInTime : DateTime.MinValue,
                            ShiftEntryType = dr.CheckInTime == null ? "Deletion" : dr.ShiftEntryType,
                            IsSubmit = dr.IsSubmit.Value,
                            CreatedDate = dr.CreatedDate != null ? (DateTime)dr.CreatedDate : DateTime.MinValue,
                            SubmittedDate = dr.SubmittedDate!= null ? (DateTime)dr.SubmittedDate : DateTime.MinValue,
                            DepartmentId = dr.DepartmentId
                        };

                        items.Add(item);
                    }
                }
                else
                {

                    var rolllcallist = new List<IDailyRollcallItem>();
                    // For a day that isn't submitted yet, the rows come from GetDailyRollcall, and
                    // the saved submissions only supply break times.
                    rolllcallist = GetDailyRollcall(_departmentId, reportTime);

                    foreach (var dailyrollcall in rolllcallist)
                    {
                        // A saved row counts as the same entry only when employee name, department
                        // name, entry type and shift times all match exactly; the first such row
                        // supplies the break times.
                        var rollcallsubmissions= _rollcallsubmission.Where(i => i.Employeename == dailyrollcall.Employeename && i.Departmentname == dailyrollcall.Departmentname
                                                                          && i.ShiftEntryType == dailyrollcall.ShiftEntryType && i.ShiftTimes == dailyrollcall.ShiftTimes).FirstOrDefault();
                        DateTime breakoutime=new DateTime();
                        DateTime breakintime=new DateTime();
                        if(rollcallsubmissions!=null)
                        {
                            breakoutime=rollcallsubmissions.BreakOutTime != null ? (DateTime)rollcallsubmissions.BreakOutTime : DateTime.MinValue;
                            breakintime=rollcallsubmissions.BreakInTime != null ? (DateTime)rollcallsubmissions.BreakInTime : DateTime.MinValue;
                        }
                        else
                        {
                            breakoutime= DateTime.MinValue;
                            breakintime= DateTime.MinValue;
                        }
                           

                        var item = new DailyRollcallItem()

                        {
                            RollcallSubid = dailyrollcall.RollcallSubid,
                            Userid = dailyrollcall.Userid,
                            Employeename = dailyrollcall.Employeename,
                            Departmentname = dailyrollcall.Departmentname,
                            IsCheckedIn = dailyrollcall.IsCheckedIn,
                            ShiftTimes = dailyrollcall.ShiftTimes,
                            CheckInTime = dailyrollcall.CheckInTime != null ? (DateTime)dailyrollcall.CheckInTime : DateTime.MinValue,
                            CheckOutTime = dailyrollcall.CheckOutTime != null ? (DateTime)dailyrollcall.CheckOutTime : DateTime.MinValue,
                            BreakOutTime = breakoutime,
                            BreakInTime = breakintime,
                            ShiftEntryType = dailyrollcall.ShiftEntryType,
                            IsSubmit = dailyrollcall.IsSubmit,
                            CreatedDate = dailyrollcall.CreatedDate !=null ? (DateTime)dailyrollcall.CreatedDate : DateTime.MinValue,
                            SubmittedDate = dailyrollcall.SubmittedDate != null ? (DateTime)dailyrollcall.SubmittedDate : DateTime.MinValue,
                            DepartmentId = dailyrollcall.DepartmentId
                        };

                        items.Add(item);
                    }
                }
            }

            // Reduces the rows to one entry per employee name where a "newchange" row exists. The
            // Contains checks keep an entry from being added twice when several rows share a name.
            var emprollcall = new List<IDailyRollcallItem>();
            foreach (var item in items)
            {
                var countlist = items.Where(x => x.Employeename == item.Employeename).ToList();
                if(countlist.Count>1)
                {
                    // E.g. rows for one name created at 8:00 (regular), 9:00 (newchange) and 10:00
                    // (newchange) all resolve to the 10:00 row, so it is added once. With no
                    // newchange row, each row for that name is kept as itself.
                    var itemmaxdate = countlist.Where(x => x.ShiftEntryType.ToLower() == "newchange").OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                    if (itemmaxdate == null  )
                    { 
                        if (!emprollcall.Contains(item))
                            emprollcall.Add(item);
                    }
                    else
                    {
                        if (!emprollcall.Contains(itemmaxdate))
                        {
                            emprollcall.Add(itemmaxdate);
                        }
                    }
                }
                else if (!emprollcall.Contains(item))
                    emprollcall.Add(item);
            }
            return emprollcall;
        }

        /// <summary>
        /// Gets the submitted dates for the dailyrollcall if any
        /// </summary>
        /// <param name="_departmentId"></param>
        /// <returns></returns>
        public List<IDailyRollcallsubmitteddates> GetRollcallsubmissondates( int _departmentId)
        {

            var items = new List<IDailyRollcallsubmitteddates>();
            DailyRollcallsubmitteddates submitteddate = null;
            if(_departmentId== 0)
            {
                // A department id of 0 means all departments. Distinct applies to the full
                // CreatedDate including time, so two submissions on one day at different times
                // give two entries.
                var dates = _context.RollCallSubmissions.Where(obj => obj.IsSubmit == true).Select(obj => new { CreatedDate = obj.CreatedDate }).Distinct().ToList();
                if (dates.Count != 0)
                {
                    foreach (var c in dates)
                    {
                        // A null creation date is reported as DateTime.MinValue.
                        submitteddate = new DailyRollcallsubmitteddates { SubmittedDate = c.CreatedDate != null ? (DateTime)c.CreatedDate : DateTime.MinValue };
                        items.Add(submitteddate);
                    }
                }
                return items;
            }
           else {
                var dates1 = _context.RollCallSubmissions.Where(obj => (obj.IsSubmit == true && obj.DepartmentId == _departmentId))
                                                   .Select(obj => new { CreatedDate = obj.CreatedDate })
                                                   .Distinct()
                                                   .ToList();
                if (dates1.Count != 0)
                {
                    foreach (var c in dates1)
                    {
                        submitteddate = new DailyRollcallsubmitteddates { SubmittedDate = c.CreatedDate != null ? (DateTime)c.CreatedDate : DateTime.MinValue };
                        items.Add(submitteddate);
                    }
                }
                return items;
            }
                
               
        }
        /// <summary>
        /// Lists employees whose most recent punch is an "in" punch, i.e. those still clocked in,
        /// newest punch first. The query runs when AddRange enumerates it, and any exception is
        /// written to the console and rethrown to the caller.
        /// </summary>
        public List<IOutstandingPunches> GetOutstandingPunches()
        {
            var punches= new List<IOutstandingPunches>();
            try
            {
                // Direction and time are each taken from the employee's latest punch by
                // PunchDateTime. The name is built as "Last, First", and the direction is compared
                // case-insensitively.
                var punches1 = _context.Employees.Select(x => new OutstandingPunches { EmployeeName = x.LastName+", "+x.FirstName
                   , PunchDirection = x.Punches.OrderByDescending(t => t.PunchDateTime).Select(t => t.PunchDirection).Take(1).FirstOrDefault()
                   , PunchDateTime = x.Punches.Select(t => t.PunchDateTime).OrderByDescending(t => t).Take(1).FirstOrDefault() }).Where(x => x.PunchDirection.ToLower().Equals("in")).OrderByDescending(x=> x.PunchDateTime);
                punches.AddRange(punches1);
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
            return punches;
        }

        public List<EmployeeSchedule> GetWeeklyEmployeeSchedule( int departmentId, DateTime WeekStart)
        {
            List<Employee> empList = null;

            // With a matching department, only active employees whose HomeDepartment equals the
            // department's ADPCode are included. With no match, every employee is included, active
            // or not.
            Department department = _context.Departments.Where(d => d.DepartmentId == departmentId).FirstOrDefault();

            if (department != null)
            {
                var EmpIDs = _context.EmployeeDepartments.Where(d => d.DepartmentID == departmentId).ToList().Select(x => x.EmployeeID).ToArray();
                // filter out only active employees
                empList = _context.Employees.Where(x => x.HomeDepartment == department.ADPCode && x.IsActive == true).ToList();
            }
            else
            {
                empList = _context.Employees.Distinct().ToList();
            }

            DateTime startDate = WeekStart;
            DateTime endDate = WeekStart.AddDays(7);
            // Sorting by last name here sets the order within each home-department group produced
            // at the end.
            empList = empList.OrderBy(x => x.LastName).ToList();

            List<EmployeeSchedule> empScheduleItems = new List<EmployeeSchedule>();
            foreach (Employee employee in empList)
            {
                // The week start is passed as month/day/year with no zero padding, e.g. month 3
                // and day 5 give "3/5/" followed by the year. Only employees for whom
                // GetScheduleEntriesbyEmployee returns at least one entry get a row.
                var scheduleDate = startDate.Month.ToString() + "/" + startDate.Day.ToString() + "/" + startDate.Year.ToString();
                var scheduleList = issueRepository.GetScheduleEntriesbyEmployee(null, employee.EmployeeID, scheduleDate);
                if (scheduleList.Count > 0)
                {
                    var item = new EmployeeSchedule();

                    item.EmployeeName = employee.FirstName+" "+ employee.LastName;

                    // Lists the names of every department linked to the employee through
                    // EmployeeDepartments, skipping links with no department and removing
                    // duplicates.
                    item.DepartmentNames = _context.EmployeeDepartments.Where(ed => ed.EmployeeID ==  employee.EmployeeID && ed.Department != null)
                        .OrderBy(ed => ed.Department.DepartmentName).Select(ed => ed.Department.DepartmentName).Distinct().ToArray();

                    // The range label covers WeekStart through WeekStart plus six days, in the
                    // current culture's short date format.
                    item.WeekRange = string.Format("{0} - {1}", WeekStart.ToShortDateString(), WeekStart.AddDays(6).ToShortDateString());

                    // Each of the seven day slots is looked up from the same schedule list, one
                    // calendar day apart starting at WeekStart.
                    item.ScheduleDay1 = GetScheduleDay(scheduleList, WeekStart);
                    item.ScheduleDay2 = GetScheduleDay(scheduleList, WeekStart.AddDays(1));
                    item.ScheduleDay3 = GetScheduleDay(scheduleList, WeekStart.AddDays(2));
                    item.ScheduleDay4 = GetScheduleDay(scheduleList, WeekStart.AddDays(3));
                    item.ScheduleDay5 = GetScheduleDay(scheduleList, WeekStart.AddDays(4));
                    item.ScheduleDay6 = GetScheduleDay(scheduleList, WeekStart.AddDays(5));
                    item.ScheduleDay7 = GetScheduleDay(scheduleList, WeekStart.AddDays(6));
                    // The home department is found by ADPCode; with no match, the label "*None*"
                    // is used, so those employees form their own group.
                    Department dept = _context.Departments.Where(d => d.ADPCode == employee.HomeDepartment).FirstOrDefault();
                    item.HomeDepartmentName = dept != null? dept.DepartmentName : "*None*";
                    empScheduleItems.Add(item);
                }
            }
            // GroupBy in LINQ to Objects keeps groups in order of each key's first appearance and
            // keeps element order within a group. Flattening therefore clusters employees by home
            // department and keeps last-name order inside each cluster.
            var e = empScheduleItems.GroupBy(emp => emp.HomeDepartmentName).Select(g => g.ToList());

            List<EmployeeSchedule> emp1=new List<EmployeeSchedule>();
            foreach (var et in e)
                foreach (var r in et)
                {
                    emp1.Add(r);
                }
            empScheduleItems = emp1.ToList();
                return empScheduleItems;

        }
    }
}
