/*
 * Integration tests that drive the shift, punch manager, labor-law and report HTTP endpoints
 * against the database, then check the returned messages, the labor notification report and the
 * stored rows. The static constructor seeds labor rules once. Hire, Schedule and Punch set up each
 * case: an employee with a badge and a work assignment, approved schedule entries, and punches.
 * The tests then call the endpoints through Api and read back what changed. Each employee gets a
 * new file number from a static counter, so its badge "T" plus that number and its report rows can
 * be told apart from other tests' data in the shared database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MelnoLio.Repository;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// Starting and ending shifts, punches and the labor-law checks. The employees made here
    /// have the gender "X", whose labor rules (adult and younger-minor band) give every MID threshold
    /// one minute and no time-of-day limits, so a check depends only on the entries made here. Their
    /// entries are on the Retail day shift (MID).
    /// </summary>
    public class ShiftPunchAndLaborLawTests
    {
        /// <summary>
        /// Hire pre-increments this counter, so the first employee gets file number 14001 and badge
        /// "T14001".
        /// </summary>
        private static int lastFileNo = 14000;

        /// <summary>
        /// Runs once, before the class is first used, so the gender "X" and "Y" rules exist before
        /// any employee is hired; a single SaveChanges commits all three rows.
        /// </summary>
        static ShiftPunchAndLaborLawTests()
        {
            using (var db = new HRMSEntities())
            {
                // Band 1 gets a weekly limit of 40 hours and band 2 gets 18; both get 8 daily
                // hours and one minute for each MID threshold.
                foreach (var band in new[] { 1, 2 })
                    db.LaborLawsMasters.Add(new LaborLawsMaster
                    {
                        AgeMasterId = band, Gender = "X", WeeklyWorkingLimitHours = band == 1 ? 40 : 18, DailyWorkingLimitHours = 8,
                        MIDThresholdCheckInEarly = 1, MIDThresholdCheckInLate = 1, MIDThresholdCheckOutEarly = 1,
                        MIDThresholdCheckOutLate = 1, IsActive = true, CreatedOn = DateTime.Now
                    });
                // Gender "Y": an adult rule without a late check-in threshold.
                db.LaborLawsMasters.Add(new LaborLawsMaster
                {
                    AgeMasterId = 1, Gender = "Y", WeeklyWorkingLimitHours = 40, MIDThresholdCheckInEarly = 1, MIDThresholdCheckInLate = 0,
                    MIDThresholdCheckOutEarly = 1, MIDThresholdCheckOutLate = 1, IsActive = true, CreatedOn = DateTime.Now
                });
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Creates and saves an employee whose birthday was 30 days ago, so age 15 gives someone 15
        /// years and 30 days old. A null payPeriod leaves the work assignment without a base
        /// remuneration row. The entity is returned after SaveChanges so its EmployeeID is already
        /// set.
        /// </summary>
        private static Employee Hire(int age, string payPeriod = null, string gender = "X")
        {
            using (var db = new HRMSEntities())
            {
                // Turns off every active rain delay on each hire; the change is committed by the
                // SaveChanges below together with the employee.
                foreach (var delay in db.RainDelayMasters.Where(d => d.IsActive))
                    delay.IsActive = false;
                int no = ++lastFileNo;
                // Name, badge, ADP file number and payroll file number all derive from the same
                // counter value, so they match for each employee.
                var e = db.Employees.Add(new Employee
                {
                    FirstName = "Pat" + no, LastName = "Shift", DOB = DateTime.Today.AddYears(-age).AddDays(-30), Gender = gender,
                    ADPFileNo = no, IsActive = true, IsCollegeStudent = false, HomeDepartment = "000103"
                });
                db.EmployeeBadges.Add(new EmployeeBadge { BadgeID = "T" + no, ADPFileNo = no });
                // The work assignment is keyed by the file number as a string with 40 standard
                // hours; LaborLawChecksOfAnEmployee later finds it by that key to remove it or set
                // its hours to zero.
                db.TemptblWorkAssignments.Add(new TemptblWorkAssignment
                {
                    itemID = "T" + no, primaryIndicator = true, payrollFileNumber = no.ToString(), standardHoursUnitQuantity = 40,
                    TemptblBaseRemuneration = payPeriod == null ? null : new TemptblBaseRemuneration { payPeriodCodeValue = payPeriod }
                });
                db.SaveChanges();
                return e;
            }
        }

        /// <summary>
        /// Adds one approved schedule entry by user 1; the default shift 5 is the Retail day shift,
        /// and shift 3 is passed for Grounds.
        /// </summary>
        private static void Schedule(int employeeId, DateTime start, DateTime end, int shiftId = 5)
        {
            using (var db = new HRMSEntities())
            {
                db.ProposedScheduleEntries.Add(new ProposedScheduleEntry
                {
                    ShiftID = shiftId, UserID = 1, EmployeeID = employeeId, StartDate = start, EndDate = end, IsApproved = true, CreateDate = DateTime.Now
                });
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Ok() makes the test fail unless the punch manager accepts the punch.
        /// </summary>
        private static void Punch(int employeeId, string direction, DateTime at) =>
            Api.Post("api/PunchManager", new { EmployeeID = employeeId, PunchDirection = direction, PunchDateTime = at, UserName = "admin" }).Ok();

        /// <summary>
        /// Message arrays can hold plain strings or objects with a Message property; both become
        /// strings in their original order.
        /// </summary>
        private static List<string> Texts(JToken messages) =>
            messages.Select(m => m.Type == JTokenType.String ? (string)m : (string)m["Message"]).ToList();

        /// <summary>
        /// Starts the shift as user 1 and returns the messages, which are empty when the check-in
        /// is accepted.
        /// </summary>
        private static JToken StartShift(Employee e) => Api.Get($"api/Shift/StartShift/{e.EmployeeID}/1").Ok();

        private static JToken EndShift(Employee e) => Api.Get($"api/Shift/EndShift/{e.EmployeeID}/1").Ok();

        /// <summary>
        /// The "s" format sends the punch time as yyyy-MM-ddTHH:mm:ss.
        /// </summary>
        private static JToken Verify(Employee e, string badge, DateTime at) =>
            Api.Get($"api/Shift/VerifyEmployeeEndShift?employeeId={e.EmployeeID}&userId=1&badgeNumber={badge}&punchTime={at:s}").Ok();

        /// <summary>The reasons of the employee's labor notifications, as the report shows them.</summary>
        private static List<string> Reasons(Employee e) =>
            Api.Get("api/reports/GetLaborNotificationItems").Ok().Where(r => (int)r["ADPFileNumber"] == e.ADPFileNo)
                .Select(r => (string)r["Reason"]).OrderBy(r => r).ToList();

        /// <summary>
        /// Dates go into query strings as yyyy-MM-dd.
        /// </summary>
        private static string Day(DateTime d) => d.ToString("yyyy-MM-dd");

        [Fact]
        public void AnAdultStartsAndEndsAShift()
        {
            var e = Hire(30);
            // The entry runs from midnight today to midnight tomorrow, so the current time always
            // falls inside it and is after its start.
            Schedule(e.EmployeeID, DateTime.Today, DateTime.Today.AddDays(1));
            Assert.Empty(StartShift(e));
            Assert.Equal("The current employee is already checked in.", Texts(StartShift(e))[0]);
            // Single() requires exactly one summary item from the end of the shift.
            var summary = EndShift(e).Single();
            Assert.Equal(2, (int)summary["Type"]);
            Assert.Equal("Retail", (string)summary["DepartmentWorked"]);

            // No hired employee has badge "T0", because file numbers start above 14000.
            Assert.Equal(new[] { "Invalid employee ID." }, Texts(Verify(e, "T0", DateTime.Now.AddMinutes(1))));
            // Another employee's badge doesn't check this one out.
            Assert.Equal(new[] { "Invalid employee ID." }, Texts(Verify(e, "T" + Hire(30).ADPFileNo, DateTime.Now.AddMinutes(1))));
            // The employee's own badge, one minute from now, checks out with no messages.
            Assert.Empty(Verify(e, "T" + e.ADPFileNo, DateTime.Now.AddMinutes(1)));
            Assert.Equal("The current employee is already checked out.", Texts(EndShift(e))[0]);
            // Adults late in or early out are let through with a notification.
            Assert.Equal(new[] { "Early check out", "Late check in" }, Reasons(e));
            // The check-in and the check-out each leave one schedule punch row, read in
            // PunchOrder.
            using (var db = new HRMSEntities())
                Assert.Equal(new[] { "NS", "OP" }, db.SchedulePunches.Where(p => p.ADPFileNo == e.ADPFileNo).OrderBy(p => p.PunchOrder).Select(p => p.PType));

            // Without a late check-in threshold an adult late in is checked in.
            var unbound = Hire(30, null, "Y");
            Schedule(unbound.EmployeeID, DateTime.Today, DateTime.Today.AddDays(1));
            Assert.Empty(StartShift(unbound));
        }

        /// <summary>
        /// Each case makes a 15-year-old whose check-in is refused. The first message is formatted
        /// with the full name, the last sends them to the issue desk, no punch is kept, and exactly
        /// one notification reason is recorded.
        /// </summary>
        [Theory]
        [InlineData("none", "{0} is not scheduled to work.", "Not scheduled")]
        [InlineData("issue", "{0} has existing issues.", "Not scheduled")]
        [InlineData("early", "{0} has attempted to check in before they were scheduled.", "Premature check in")]
        [InlineData("late", "{0} is late.", "Late check in")]
        public void AMinorOffScheduleIsNotCheckedIn(string schedule, string first, string reason)
        {
            var e = Hire(15);
            // A check-in with no schedule is refused and leaves an issue, so the later attempt
            // reports existing issues even though a schedule now exists; the only reason recorded
            // is from this first attempt.
            if (schedule == "issue")
                StartShift(e);
            // The shift starts at 23:59:59 today, so a check-in at any earlier moment today is
            // premature.
            if (schedule == "early")
                Schedule(e.EmployeeID, DateTime.Today.AddDays(1).AddSeconds(-1), DateTime.Today.AddDays(1).AddHours(4));
            if (schedule == "issue" || schedule == "late")
                Schedule(e.EmployeeID, DateTime.Today, DateTime.Today.AddDays(1));

            var messages = Texts(StartShift(e));
            Assert.Equal(string.Format(first, e.FirstName + " " + e.LastName), messages[0]);
            Assert.Equal("Please refer them to the issue desk.", messages.Last());
            Assert.Empty(Api.Get($"api/PunchManager/GetPunchManagerByEmployeeID/{e.EmployeeID}").Ok());
            Assert.Equal(new[] { reason }, Reasons(e));
        }

        /// <summary>
        /// The shift ran yesterday from 12:00 to 16:00. A minor checking out at 13:00 is three
        /// hours early and at 16:05 is past the one-minute threshold, so both are refused; at 16:00
        /// the minor is let out. An adult at 16:05 is let out with a notification.
        /// </summary>
        [Theory]
        [InlineData(15, "13:00", "{0} has attempted to check out before they were scheduled.|Scheduled check-out time was {1}.|Employee was not successfully checked out.|Please refer them to the issue desk.", "Early check out")]
        [InlineData(15, "16:05", "{0} is late checking out.|Scheduled check-out time was {1}.|Employee was not successfully checked out.|Please refer them to the issue desk.", "Overdue check out")]
        [InlineData(15, "16:00", "", null)]
        [InlineData(30, "16:05", "", "Overdue check out")]
        public void CheckOutIsMeasuredAgainstTheShiftEnd(int age, string at, string messages, string reason)
        {
            var e = Hire(age);
            var day = DateTime.Today.AddDays(-1);
            Schedule(e.EmployeeID, day.AddHours(12), day.AddHours(16));
            Punch(e.EmployeeID, "IN", day.AddHours(12));

            // "{0}" becomes the full name and "{1}" the shift end; the text is then split on '|'
            // into the expected messages, and an empty string means none.
            var expected = messages == "" ? new string[0] : string.Format(messages, e.FirstName + " " + e.LastName, day.AddHours(16)).Split('|');
            Assert.Equal(expected, Texts(Verify(e, "T" + e.ADPFileNo, day + TimeSpan.Parse(at))));
            Assert.Equal(reason == null ? new string[0] : new[] { reason }, Reasons(e));
            // A refusal has four messages and keeps only the IN punch; an accepted check-out adds
            // the OUT, giving two.
            Assert.Equal(expected.Length > 2 ? 1 : 2, Api.Get($"api/PunchManager/GetPunchManagerByEmployeeID/{e.EmployeeID}").Ok().Count());
        }

        /// <summary>
        /// A younger minor under the seed's rules (limit 3 hours a school day, else 8; late
        /// check-out threshold 15 minutes) is let out within the limit and its threshold, and refused
        /// after nine hours.
        /// </summary>
        [Theory]
        [InlineData(false, "{0} is late checking out.|Scheduled check-out time was {1}.|Employee was not successfully checked out.|Please refer them to the issue desk.", "Overdue check out")]
        [InlineData(true, "", null)]
        public void AYoungerMinorIsHeldToTheDailyLimitPlusTheThreshold(bool withinLimit, string messages, string reason)
        {
            var e = Hire(15, null, "M");
            var day = DateTime.Today.AddDays(-1);
            // Within the limit, the shift ends ten minutes past the daily limit. On a non-school
            // day that is 8*60+10 = 490 minutes, or 16:10. Otherwise it ends 540 minutes after
            // 08:00, at 17:00, nine hours later.
            var end = day.AddHours(8).AddMinutes(withinLimit ? (new MelnoLio.Repository.Common.CommonMethods().IsSchoolInSession() ? 3 : 8) * 60 + 10 : 540);
            Schedule(e.EmployeeID, day.AddHours(8), end);
            Punch(e.EmployeeID, "IN", day.AddHours(8));

            var expected = messages == "" ? new string[0] : string.Format(messages, e.FirstName + " " + e.LastName, end).Split('|');
            // The check-out is verified at exactly the scheduled end.
            Assert.Equal(expected, Texts(Verify(e, "T" + e.ADPFileNo, end)));
            Assert.Equal(reason == null ? new string[0] : new[] { reason }, Reasons(e));
            Assert.Equal(withinLimit ? 2 : 1, Api.Get($"api/PunchManager/GetPunchManagerByEmployeeID/{e.EmployeeID}").Ok().Count());
            // Only the refused case records a punch issue with shift type 2 and notification type
            // 4.
            using (var db = new HRMSEntities())
                Assert.Equal(withinLimit ? 0 : 1, db.PunchIssues.Count(i => i.EmployeeId == e.EmployeeID && i.ShiftTypeId == 2 && i.NotificationTypeId == 4));
        }

        [Fact]
        public void ReasonNotesAreListedAnsweredAndCountAgainstPerfectAttendance()
        {
            var early = Hire(15);
            var late = Hire(30);
            // The minor has a shift a week ago and one from 23:59:59 tonight to 04:00 tomorrow;
            // the adult's shift covers all of today, so the adult's check-in is late.
            Schedule(early.EmployeeID, DateTime.Today.AddDays(-7).AddHours(8), DateTime.Today.AddDays(-7).AddHours(11));
            Schedule(early.EmployeeID, DateTime.Today.AddDays(1).AddSeconds(-1), DateTime.Today.AddDays(1).AddHours(4));
            Schedule(late.EmployeeID, DateTime.Today, DateTime.Today.AddDays(1));
            StartShift(early);
            StartShift(late);

            // Lists today's check-in and check-out reason notes for department 3, limited to the
            // day because isWeek is false.
            var notes = Api.Get($"api/Shift/GetCheckInOutReasonnote?departmentId=3&selectedWeek={Day(DateTime.Today)}&isWeek=false").Ok();
            var premature = notes.Single(n => (int)n["ADPFileNo"] == early.ADPFileNo);
            Assert.Equal("HR Premature Check-In", (string)premature["Emailsubject"]);
            // A premature check-in shows the first shift that starts after it.
            var next = DateTime.Today.AddDays(1).AddSeconds(-1).ToString("hh:mm tt") + " - " + DateTime.Today.AddDays(1).AddHours(4).ToString("hh:mm tt");
            // The times use the current culture's hh:mm tt, for example "11:59 PM - 04:00 AM", and
            // match both the department list and the employee's own list.
            Assert.Equal(next, (string)premature["ShiftTimes"]);
            Assert.Equal(next, (string)Api.Get($"api/Shift/EmployeeGetCheckInOutReasonnote?startDate={Day(DateTime.Today)}&endDate={Day(DateTime.Today)}&EmployeeId={early.EmployeeID}").Ok().Single()["ShiftTimes"]);
            var note = notes.Single(n => (int)n["ADPFileNo"] == late.ADPFileNo);
            // A shift from midnight to midnight shows the same time at both ends.
            Assert.Equal("12:00 AM - 12:00 AM", (string)note["ShiftTimes"]);
            Assert.Single(Api.Get($"api/Shift/EmployeeGetCheckInOutReasonnote?startDate={Day(DateTime.Today)}&endDate={Day(DateTime.Today)}&EmployeeId={late.EmployeeID}").Ok());

            // The range covers yesterday and today.
            string range(Employee e) => $"_startDate={Day(DateTime.Today.AddDays(-1))}&_endDate={Day(DateTime.Today)}&employeeid={e.EmployeeID}";
            string perfect(Employee e) => (string)Api.Get("api/Shift/GetPerfectAttendanceForEmployee?" + range(e)).Ok().Single()["PerfectAttendance"];
            // Before any reason note is saved, the late adult still has perfect attendance.
            Assert.Equal("Yes", perfect(late));
            var save = $"api/Shift/Savemailnotificationreasonnotes?userId=1&Workingweek={Day(DateTime.Today)}&departmentId=3";
            // The save finds the note by employee name and reason id and returns true. An unknown
            // name with reason 0 saves nothing and returns false.
            Assert.True((bool)Api.Post(save, new[] { new { EmployeeName = (string)note["EmployeeName"], ReasonId = (int)note["ReasonId"], Reasonnote = "traffic" } }).Ok());
            Assert.False((bool)Api.Post(save, new[] { new { EmployeeName = "Nobody", ReasonId = 0, Reasonnote = "traffic" } }).Ok());
            // Once its reason note is saved, the late check-in counts against perfect attendance.
            Assert.Equal("No", perfect(late));
            Assert.Equal("traffic", (string)Api.Get("api/Shift/GetPerfectAttendanceCheckInOutReasonnote?" + range(late)).Ok().Single()["Reasonnote"]);

            // The issue desk files the early minor's punch issue as a late arrival (category 11).
            using (var db = new HRMSEntities())
            {
                // Single() requires the premature check-in to have left exactly one punch issue
                // for the minor.
                db.PunchIssues.Single(i => i.EmployeeId == early.EmployeeID).IssueCategoryId = 11;
                db.SaveChanges();
            }
            Assert.Equal(11, (int)Api.Get("api/Shift/GetPerfectAttendancepunchissuenote?" + range(early)).Ok().Single()["IssueCategoryId"]);
            Assert.Equal("No", perfect(early));
        }

        [Fact]
        public void PunchManagerKeepsPunchesAndTurnsEachIntoOneScheduleRow()
        {
            var e = Hire(30);
            var day = DateTime.Today.AddDays(-2);
            // The week is sent as M/d/yyyy under the invariant culture, so the query does not
            // depend on the machine's culture.
            string week = day.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // Reads department 3's workedMinutes field from the weekly analysis; the test compares
            // its change in hours.
            double deptHours() => (double)Api.Get("api/reports/DepartmentWeeklyHoursAnalysis?selectedWeek=" + week).Ok().Single(x => (int)x["DepartmentID"] == 3)["workedMinutes"];
            using (var db = new HRMSEntities())
            {
                db.EmployeeDepartments.Add(new EmployeeDepartment { EmployeeID = e.EmployeeID, DepartmentID = 3 });
                db.SaveChanges();
            }
            // The baseline is taken before punching, because other employees' rows in department 3
            // are counted too.
            double before = deptHours();
            // Two shifts: 08:00 to 15:00 is 420 minutes less 30, giving 390, and 16:00 to 18:00 is
            // 120 with no deduction; 510 minutes is 8.5 hours.
            Punch(e.EmployeeID, "IN", day.AddHours(8));
            Punch(e.EmployeeID, "OUT", day.AddHours(15));
            Punch(e.EmployeeID, "IN", day.AddHours(16));
            Punch(e.EmployeeID, "OUT", day.AddHours(18));

            var punches = Api.Get($"api/PunchManager/GetPunchManagerByEmployeeID/{e.EmployeeID}").Ok();
            // Punches come back newest first, so punches[0] is the 18:00 OUT.
            Assert.Equal(new[] { "OUT", "IN", "OUT", "IN" }, punches.Select(p => (string)p["PunchDirection"]));
            Assert.Contains(Api.Get("api/PunchManager").Ok(), x => (int)x["ADPFileNo"] == e.ADPFileNo);
            // Minutes worked, 30 off a shift of six hours or more, on the IN row and its OUT row.
            using (var db = new HRMSEntities())
                Assert.Equal(new int?[] { 390, 390, 120, 120 }, db.SchedulePunches.Where(p => p.ADPFileNo == e.ADPFileNo).OrderBy(p => p.ATime).Select(p => p.ShHrs));
            // The rows carry the department's ADP code, so the department's overtime report finds them.
            var ot = Api.Get("api/reports/EmployeesOverTimeTracking?departmentId=3&selectedWeek=" + week).Ok();
            Assert.Equal(8.5, (double)ot.Single(x => (int)x["EmployeeID"] == e.EmployeeID)["HoursToDate"]);
            // The department's weekly hours count each shift once, from its OUT row.
            Assert.Equal(8.5, deptHours() - before, 2);

            int id = (int)punches[0]["ID"];
            // Moves that OUT to 18:30 and reads back the new time.
            Api.Put("api/PunchManager", new { PunchId = id, EmployeeID = e.EmployeeID, PunchDirection = "OUT", PunchDateTime = day.AddHours(18.5) }).Ok();
            Assert.Equal(day.AddHours(18.5), (DateTime)Api.Get($"api/PunchManager/GetPunchManagerByID/{id}").Ok()["PunchDateTime"]);
            Assert.True((bool)Api.Get($"api/PunchManager/PunchDataProcessing?punchId={id}&employeeId={e.EmployeeID}").Ok());
            // The first delete succeeds and the second finds nothing and returns false; after that
            // the lookup returns JSON null.
            Assert.True((bool)Api.Delete($"api/PunchManager/{id}").Ok());
            Assert.False((bool)Api.Delete($"api/PunchManager/{id}").Ok());
            Assert.Equal(JTokenType.Null, Api.Get($"api/PunchManager/GetPunchManagerByID/{id}").Ok().Type);

            // Punched one at a time, the fifth shift of 8.5 hours in a pay period passes 40 hours.
            var full = Hire(30);
            // Starts two weeks back and steps back to the pay period's starting weekday, so the
            // five days are consecutive past days from that start.
            var periodStart = DateTime.Today.AddDays(-14);
            while (periodStart.DayOfWeek != MelnoLio.Repository.Common.CommonSettings.PayPeriodStart) periodStart = periodStart.AddDays(-1);
            // Each day runs 08:00 to 17:00, which is 540 minutes less 30, or 510. Four days make
            // 2040 minutes, and the fifth reaches 2550. The 2400-minute limit splits the last row
            // into 360 regular and 150 overtime minutes.
            for (int d = 0; d < 5; d++)
            {
                Punch(full.EmployeeID, "IN", periodStart.AddDays(d).AddHours(8));
                Punch(full.EmployeeID, "OUT", periodStart.AddDays(d).AddHours(17));
            }
            using (var db = new HRMSEntities())
            {
                // The newest row by date, then by time, is the fifth day's shift.
                var last = db.SchedulePunches.Where(p => p.ADPFileNo == full.ADPFileNo).OrderByDescending(p => p.ADate).ThenByDescending(p => p.ATime).First();
                Assert.Equal(new object[] { "REG", 360, "Overtime", 150 }, new object[] { last.Categ1, last.Total1, last.Categ2, last.Total2 });
            }

            // A past punch goes to the department of the shift it falls in (Grounds), not of today.
            var past = DateTime.Today.AddDays(-3).AddHours(11);
            // The Grounds shift (3) three days ago starts at 11:00, and the punch at its start is
            // stored with department id 2.
            Schedule(e.EmployeeID, past, past.AddHours(8), 3);
            Punch(e.EmployeeID, "IN", past);
            using (var db = new HRMSEntities())
                Assert.Equal(2, db.Punches.Single(p => p.EmployeeID == e.EmployeeID && p.PunchDateTime == past).DepartmentId);
        }

        [Fact]
        public void LaborLawChecksOfAnEmployee()
        {
            // The two employees differ only in pay period code, "BW" or "SM", which the salaried
            // check tells apart.
            var hourly = Hire(30, "BW");
            var salaried = Hire(30, "SM");
            // Posts the employee fields the labor-law endpoints read, including DOB and Gender,
            // which select the labor rule.
            object body(Employee e) => new { e.EmployeeID, e.FirstName, e.LastName, e.DOB, e.Gender, e.ADPFileNo };

            Assert.False((bool)Api.Post("api/LaborLaws/IsSalariedEmployee", body(hourly)).Ok());
            Assert.True((bool)Api.Post("api/LaborLaws/IsSalariedEmployee", body(salaried)).Ok());
            // Not scheduled: refused (NotScheduled, 5) unless salaried; no IN yet to punch out from.
            var punchIn = Api.Post("api/LaborLaws/ValidatePunchIn?userid=1&deptid=3", body(hourly)).Ok();
            // With no schedule the hourly employee is refused and the salaried one is valid.
            Assert.Equal(new[] { false, true }, new[] { (bool)punchIn["IsValid"], (bool)Api.Post("api/LaborLaws/ValidatePunchIn?userid=1&deptid=3", body(salaried)).Ok()["IsValid"] });
            Assert.Equal(5, (int)punchIn["PunchResult"]);
            // With no IN punch yet, punching out is not valid.
            Assert.False((bool)Api.Post("api/LaborLaws/ValidatePunchOut", body(hourly)).Ok()["IsValid"]);

            // A punch in again within five hours of the last punch is a double shift attempt.
            Punch(hourly.EmployeeID, "IN", DateTime.Now.AddHours(-1));
            // With an IN punch an hour ago, punch-in processing records the double shift attempt
            // alongside the missing schedule.
            Assert.True((bool)Api.Post("api/LaborLaws/ProcessPuchInMailNotifications?userid=1&deptid=3", body(hourly)).Ok());
            Assert.True((bool)Api.Post("api/LaborLaws/ProcessPuchOutMailNotifications", body(hourly)).Ok());
            // Reasons are sorted, so "Double shift attempt" comes before "Not scheduled".
            Assert.Equal(new[] { "Double shift attempt", "Not scheduled" }, Reasons(hourly));
            using (var db = new HRMSEntities())
                Assert.Contains("admin@melnolio.local", db.EmailQueues.Single(q => q.Subject == "Double shift attempt: " + hourly.FirstName + " Shift").Recipients);

            // A gap of two days since the last punch is no double shift.
            var rested = Hire(30);
            // The last punch was an OUT 49.5 hours ago, well past the five-hour window.
            Punch(rested.EmployeeID, "OUT", DateTime.Now.AddHours(-49.5));
            Api.Post("api/LaborLaws/ProcessPuchInMailNotifications?userid=1&deptid=3", body(rested)).Ok();
            Assert.Empty(Reasons(rested));
            // Punching out, the open span since the last IN is added to the week in hours.
            var minor = Hire(15, null, "M");
            // The IN was 47.75 hours ago; the range allows for the seconds that pass before the
            // report is read.
            Punch(minor.EmployeeID, "IN", DateTime.Now.AddHours(-47.75));
            Api.Post("api/LaborLaws/ProcessPuchOutMailNotifications", body(minor)).Ok();
            Assert.InRange((double)Api.Get("api/reports/GetLaborNotificationItems").Ok().First(r => (int)r["ADPFileNumber"] == minor.ADPFileNo)["HoursWorked"], 47.7, 47.8);
            // Without a labor rule (no date of birth) a punch on time is valid.
            var unruled = Hire(30);
            Schedule(unruled.EmployeeID, DateTime.Today, DateTime.Today.AddDays(1));
            // Same fields with DOB set to null, so no labor rule matches.
            var noBirthDate = new { unruled.EmployeeID, unruled.FirstName, unruled.LastName, DOB = (DateTime?)null, unruled.Gender, unruled.ADPFileNo };
            Assert.True((bool)Api.Post("api/LaborLaws/ValidatePunchIn?userid=1&deptid=3", noBirthDate).Ok()["IsValid"]);
            // The IN at midnight today gives ValidatePunchOut an IN to close.
            Punch(unruled.EmployeeID, "IN", DateTime.Today);
            Assert.True((bool)Api.Post("api/LaborLaws/ValidatePunchOut", noBirthDate).Ok()["IsValid"]);

            // Hourly without a work assignment row, or with no standard hours, a late adult is checked in; the row is left as it was.
            var unassigned = Hire(30);
            var zeroHours = Hire(30);
            // The file numbers as strings, to match payrollFileNumber in the queries below.
            string unassignedNo = unassigned.ADPFileNo.ToString(), zeroNo = zeroHours.ADPFileNo.ToString();
            using (var db = new HRMSEntities())
            {
                // One employee loses the work assignment row entirely and the other keeps it with
                // zero standard hours.
                db.TemptblWorkAssignments.Remove(db.TemptblWorkAssignments.Single(a => a.payrollFileNumber == unassignedNo));
                db.TemptblWorkAssignments.Single(a => a.payrollFileNumber == zeroNo).standardHoursUnitQuantity = 0;
                db.SaveChanges();
            }
            foreach (var e in new[] { unassigned, zeroHours })
            {
                Schedule(e.EmployeeID, DateTime.Today, DateTime.Today.AddDays(1));
                // Both late adults check in with no messages.
                Assert.Empty(StartShift(e));
            }
            // The check-in leaves the zero hours unchanged.
            using (var db = new HRMSEntities())
                Assert.Equal(0, db.TemptblWorkAssignments.Single(a => a.payrollFileNumber == zeroNo).standardHoursUnitQuantity);

            // A null body gets 400 Bad Request with the null-details message.
            var none = Api.Post("api/LaborLaws/ValidatePunchOut", null);
            Assert.Contains("Employee Details should not be null.", none.Is(HttpStatusCode.BadRequest).Text);
        }

        /// <summary>
        /// Each URL breaks one input check: a zero id, an unknown employee, an empty badge or a
        /// zero department. The expected status and message text are given for each.
        /// </summary>
        [Theory]
        [InlineData("api/Shift/StartShift/0/1", HttpStatusCode.NotFound, "Employee Id should not be less than equal to 0.")]
        [InlineData("api/Shift/EndShift/1/0", HttpStatusCode.NotFound, "User Id should not be less than equal to 0.")]
        [InlineData("api/Shift/StartShift/99999/1", HttpStatusCode.NotFound, "Employee not available.")]
        [InlineData("api/Shift/VerifyEmployeeEndShift?employeeId=1&userId=1&badgeNumber=&punchTime=2026-01-01", HttpStatusCode.NotFound, "Badge Number should not be null.")]
        [InlineData("api/Shift/GetCheckInOutReasonnote?departmentId=0&selectedWeek=2026-01-01&isWeek=true", HttpStatusCode.NotFound, "DepartmentId should not be less than equal to 0.")]
        [InlineData("api/Shift/GetPerfectAttendancepunchissuenote?_startDate=2026-01-01&_endDate=2026-01-02&employeeid=0", HttpStatusCode.NotFound, "Employee Id should not be less than equal to 0.")]
        [InlineData("api/PunchManager/PunchDataProcessing?punchId=1&employeeId=0", HttpStatusCode.NotFound, "EmployeeId should not be null or less than equal to 0.")]
        public void MistakesAreRefused(string url, HttpStatusCode status, string message)
        {
            // Is() checks the status, and the message only needs to appear somewhere in the
            // response text.
            Assert.Contains(message, Api.Get(url).Is(status).Text);
        }
    }
}
