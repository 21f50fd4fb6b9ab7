/*
 * Computes report data from the Entity Framework context: hours worked from punch records,
 * scheduled hours from approved proposed schedule entries, a punch listing joined to employee and
 * department, and alert history from the email queue log. Each method runs its own queries against
 * _context and keeps no other shared state, so the methods can be called in any order. The two
 * hours methods compare dates after truncating them to whole days. The history methods instead
 * stretch the end date to 23:59:59 of its day. Both hours totals deduct lunch breaks, but each
 * uses a different rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data;
using System.Data.SqlClient;
using MelnoLio.Abstraction;
using MelnoLio.Abstraction.Reports;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        /// <summary>
        /// Calculates Actual Hours for the date range specified for the given associate.
        /// If the first punch is an OUT, we'll discard it.
        /// If the last punch is an IN, we'll look for an OUT as the first punch of the following day
        ///  and count it; otherwise the trailing IN is not counted.
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="EmployeeID"></param>
        /// <returns></returns>
        public TimeSpan GetActualHours( DateTime startDate, DateTime endDate, int EmployeeID)
        {
            // A default TimeSpan is zero, and it is returned unchanged when no punches fall in the
            // range.
            var actualHours = new TimeSpan();

            // we want to get all punches for a given user between startDate and endDate
            var punches = _context.Punches.Where(p => p.EmployeeID == EmployeeID);

            // DateTime.Equals compares full ticks, so a one-day range with differing times takes
            // the else branch, which matches the same single day anyway.
            if (startDate.Equals(endDate))
                punches = punches.Where(p => DbFunctions.TruncateTime(p.PunchDateTime) == DbFunctions.TruncateTime(startDate));
            else
                punches = punches.Where(p => DbFunctions.TruncateTime(p.PunchDateTime) >= DbFunctions.TruncateTime(startDate) && DbFunctions.TruncateTime(p.PunchDateTime) <= DbFunctions.TruncateTime(endDate));

            // The pairing loop below depends on time order, and ToList makes a list so the edge
            // punches can be removed or appended.
            var records = punches.OrderBy(p => p.PunchDateTime).ToList();

            if (records.Count == 0)
                return actualHours; // return 0
            else
            {
                // discard a punchOut
                if (records[0].PunchDirection.Equals("out", StringComparison.CurrentCultureIgnoreCase))
                    records.RemoveAt(0);

                // if we end with an IN, then we'll check whether the first punch of the following day is an out
                // if none found, we discard the punch and don't count it.
                if (records.Count > 0 && records[records.Count - 1].PunchDirection.Equals("in", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Only the earliest punch on the day after endDate is considered; if it is an
                    // IN, nothing is appended and the trailing IN adds no hours.
                    var possiblePunchOut = _context.Punches.Where(p => p.EmployeeID == EmployeeID && DbFunctions.TruncateTime(p.PunchDateTime) == DbFunctions.AddDays(DbFunctions.TruncateTime(endDate), 1))
                        .OrderBy(p => p.PunchDateTime)
                        .FirstOrDefault();

                    // if this is an punch out only add it
                    if (possiblePunchOut != null && possiblePunchOut.PunchDirection.Equals("out", StringComparison.CurrentCultureIgnoreCase))
                        records.Add(possiblePunchOut);
                }
            }

            // we step through records, counting out-in pairs, discard the rest
            Punch prevPunch = null;
            foreach (var currPunch in records)
            {
                // A run of same-direction punches keeps its first punch as prevPunch, so IN 8:00,
                // IN 9:00, OUT 12:00 counts 4 hours from 8:00.
                if (prevPunch != null && prevPunch.PunchDirection.Equals(currPunch.PunchDirection, StringComparison.CurrentCultureIgnoreCase))
                    continue;

                // Hours are added only when an OUT closes a pair; an IN just becomes prevPunch.
                if (currPunch.PunchDirection.Equals("out", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Because matching directions were skipped above, a non-null prevPunch here is
                    // always an IN.
                    if (prevPunch != null)
                    {
                        var ts = currPunch.PunchDateTime - prevPunch.PunchDateTime;
                        // subtract 30 minutes of lunch for every full 6 hours
                        int minutesToSubtract = 30 * (int) (ts.TotalHours / 6);
                        ts = ts - new TimeSpan(0, minutesToSubtract, 0);
                        actualHours += ts;
                    }
                }
                // Skipped punches never reach this line, so prevPunch stays the first punch of a
                // repeated run.
                prevPunch = currPunch;
            }
            return actualHours;
        }

        /// <summary>
        /// Sums the lengths of the employee's approved proposed shifts whose start falls within the
        /// day range, using time of day only.
        /// </summary>
        public TimeSpan GetShiftHours( DateTime startDate, DateTime endDate, int ADPFileNo, int EmployeeID)
        {
            var shiftHours = new TimeSpan();
            var shifts = new List<ProposedScheduleEntry>();

            if (startDate == endDate)
            {
                shifts = _context.ProposedScheduleEntries.Where(s => DbFunctions.TruncateTime(s.StartDate) == DbFunctions.TruncateTime(startDate)  && s.EmployeeID == EmployeeID && s.IsApproved == true)
                                                           .OrderBy(s => s.StartDate).ToList();
            }
            else
            {
                shifts = _context.ProposedScheduleEntries.Where(s => DbFunctions.TruncateTime(s.StartDate) >= DbFunctions.TruncateTime(startDate) && DbFunctions.TruncateTime(s.StartDate) <= DbFunctions.TruncateTime(endDate) && s.EmployeeID == EmployeeID && s.IsApproved == true)
                                                           .OrderBy(s => s.StartDate).ToList();
            }


            foreach (var shift in shifts)
            {
                // Placing both times on a fixed date drops the real dates, so a shift's length
                // comes only from its clock times.
                var startTime = new DateTime(1900, 1, 1, shift.StartDate.Hour, shift.StartDate.Minute, shift.StartDate.Second);
                var endTime = new DateTime(1900, 1, 1, shift.EndDate.Hour, shift.EndDate.Minute, shift.EndDate.Second);

                // An end hour earlier than the start hour is treated as an overnight shift, so
                // 22:00 to 06:00 becomes 8 hours.
                if (endTime.Hour < startTime.Hour)
                {
                    endTime = endTime.AddDays(1);
                }

                var ts = endTime - startTime;
                var brk = new TimeSpan(0, 30, 0);
                // A single 30-minute break is taken off any shift of 6 hours or more, so 8 hours
                // counts as 7.5 and 12 hours as 11.5.
                if (ts.TotalHours >= 6)
                {
                    ts = ts.Subtract(brk);
                }
                shiftHours += ts;
            }

            return shiftHours;
        }

        public List<IPunchHistory> GetPunchHistory(DateTime startDate, DateTime endDate, int? ADPFileNo, bool IsTerminated)
        {
            var history = new List<IPunchHistory>();

            try
            {
                var twentyFourHours = new TimeSpan(23, 59, 59);
                // Stretching endDate to 23:59:59 includes punches from the whole last day, while
                // startDate is used exactly as passed.
                endDate = endDate.Date.Add(twentyFourHours);

                // When IsTerminated is false, employees with ADPStatus "T" are excluded. When it
                // is true, the comparison is against an empty string, so it does not exclude "T".
                string TminusOne = IsTerminated ? "" : "T";
                // The inner joins drop punches whose employee is missing or whose HomeDepartment
                // matches no department ADPCode; a null or 0 ADPFileNo selects all employees.
                var punchHistory = from p in this._context.Punches
                                   join e in this._context.Employees on p.EmployeeID equals e.EmployeeID
                                   join d in this._context.Departments on e.HomeDepartment equals d.ADPCode
                                   where (p.PunchDateTime >= startDate && p.PunchDateTime <= endDate && (ADPFileNo == null || ADPFileNo == 0 || e.ADPFileNo == ADPFileNo) && e.ADPStatus != TminusOne)
                                   select new PunchHistory
                                   {
                                       PunchId = p.PunchId,
                                       LastName = e.LastName,
                                       FirstName = e.FirstName,
                                       ADPFileNo = e.ADPFileNo,
                                       PunchDirection = p.PunchDirection,
                                       PunchDateTime = p.PunchDateTime,
                                       DepartmentName = d.DepartmentName
                                   };
                // Sorting happens in memory after the query, by last name, first name, then punch
                // time.
                history.AddRange(punchHistory.ToList().OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ThenBy(x => x.PunchDateTime));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // A bare throw rethrows the original exception with its stack trace after it is
                // written to the console.
                throw;
            }

            return history;
        }

        public List<IRptEmailQueueLog> GetAlertHistory(DateTime startDate, DateTime endDate)
        {
            var twentyFourHours = new TimeSpan(23, 59, 59);
            endDate = endDate.Date.Add(twentyFourHours);
            // Every log entry in the range is loaded, whatever employee it belongs to.
            var emailLog = (from x in this._context.EmailQueueLogs
                            where (x.SendOn >= startDate && x.SendOn <= endDate)
                            select x).ToList();

            List<IRptEmailQueueLog> emails = new List<IRptEmailQueueLog>();

            foreach (var rptemaillog in emailLog)
            {
                // The lazy pattern strips each tag on its own, so "<p>Hi</p>" becomes "Hi". Each
                // entry runs two extra employee queries, and a name is null when no employee has
                // that ADPFileNo.
                var mylog = (new RptEmailQueueLog
                {
                    ADPFileNo = rptemaillog.ADPFileNo,
                    BCC = rptemaillog.BCC,
                    Body = System.Text.RegularExpressions.Regex.Replace(rptemaillog.Body, @"<.*?>", string.Empty),
                    FromEmail = rptemaillog.FromEmail,
                    Recipients = rptemaillog.Recipients,
                    SendOn = rptemaillog.SendOn,
                    Subject = rptemaillog.Subject,

                    FirstName = (from i in this._context.Employees where i.ADPFileNo == rptemaillog.ADPFileNo select i.FirstName).FirstOrDefault(),
                    LastName = (from i in this._context.Employees where i.ADPFileNo== rptemaillog.ADPFileNo select i.LastName).FirstOrDefault(),
                });

                emails.Add(mylog);
            }

           // The order is by last name only, so entries for the same last name keep the order they
           // were loaded in.
           var sortedlog =  emails.OrderBy(x => x.LastName).ToList();
            return sortedlog;

        }

        /// <summary>
        /// Returns alert history for one employee, matched to log entries by that employee's
        /// ADPFileNo.
        /// </summary>
        public List<IRptEmailQueueLog> EmployeeGetAlertHistory(DateTime startDate, DateTime endDate, int EmployeeId)
        {
            var twentyFourHours = new TimeSpan(23, 59, 59);
            endDate = endDate.Date.Add(twentyFourHours);
            var emailLog = (from x in this._context.EmailQueueLogs
                            where (x.SendOn >= startDate && x.SendOn <= endDate)
                            select x).ToList();
           
            List<IRptEmailQueueLog> emails = new List<IRptEmailQueueLog>();

            // An unknown EmployeeId returns an empty list before any log entries are examined.
            var myEmployee = (from x in this._context.Employees where (x.EmployeeID == EmployeeId) select x).FirstOrDefault();
            if (myEmployee == null)
                return emails;

            foreach (var rptemaillog in emailLog)
            {
                // The employee filter runs in memory over every log entry loaded for the range.
                if (myEmployee.ADPFileNo == rptemaillog.ADPFileNo)
                {
                    var mylog = (new RptEmailQueueLog
                    {
                        ADPFileNo = rptemaillog.ADPFileNo,
                        BCC = rptemaillog.BCC,
                        Body = System.Text.RegularExpressions.Regex.Replace(rptemaillog.Body, @"<.*?>", string.Empty),
                        FromEmail = rptemaillog.FromEmail,
                        Recipients = rptemaillog.Recipients,
                        SendOn = rptemaillog.SendOn,
                        Subject = rptemaillog.Subject,
                        FirstName = myEmployee.FirstName,
                        LastName = myEmployee.LastName,
                    });

                    emails.Add(mylog);
                }
            }
            // Every entry carries the same last name, so this stable sort leaves them in loaded
            // order.
            var sortedlog = emails.OrderBy(x => x.LastName).ToList();
            return sortedlog;
        }

    }


}
