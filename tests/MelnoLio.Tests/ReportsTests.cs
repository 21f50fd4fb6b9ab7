/*
 * Runs the reports endpoints against fixed rows and checks the numbers, names and shapes they
 * return. A lazy setup runs once for the whole class. It picks the Friday W, writes two
 * departments of rows by SQL with W as the single parameter, then uses the API to move Ivy's
 * Monday shift, store her photo and check equipment out and back. Each test reads reports only,
 * except the roll-call test, which posts submissions. The helpers turn day offsets from W into the
 * string forms the endpoints take. Expected values are traced from the inserted rows.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using MelnoLio.Repository;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// The reports (api/reports/...) over a department of their own: Ivy (30, hourly), Max (15,
    /// salaried) and Zoe (no approved shift, no birth date) in a Friday-to-Thursday week W of this
    /// year, months away from today. The rows go in by SQL (the API writes no ADP staging, processed
    /// punches or sent alerts); the issue desk, the photo and the equipment checkouts go through the
    /// API.
    /// </summary>
    public class ReportsTests
    {
        /// <summary>
        /// Dept and Ivy share the value 18001 but are a department id and an employee id. Max and
        /// Zoe are employee ids only.
        /// </summary>
        const int Dept = 18001, Ivy = 18001, Max = 18002, Zoe = 18003;
        /// <summary>
        /// Lazy makes Setup run at most once, however many tests the class has. Every test then
        /// sees the same W and the same rows, so the SQL inserts with fixed ids are never repeated.
        /// </summary>
        static readonly Lazy<DateTime> week = new Lazy<DateTime>(Setup);
        static DateTime W => week.Value;
        /// <summary>
        /// Week in M/d/yyyy with the invariant culture, the form the selectedWeek and weekStart
        /// parameters accept. The theory below gets 500 for several other forms.
        /// </summary>
        static string Wk => W.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
        /// <summary>
        /// Time on day d of the week, counting Friday as 0. For example, On(1, 10 + 58 / 60.0) is
        /// Saturday 10:58, Max's IN punch (W + 34 h 58 min).
        /// </summary>
        static DateTime On(int day, double hour = 0) => W.AddDays(day).AddHours(hour);
        /// <summary>
        /// Sortable "s" form (yyyy-MM-ddTHH:mm:ss) for selectedDate, startDate, reportDateTime and
        /// similar parameters.
        /// </summary>
        static string At(int day, int hour = 0) => On(day, hour).ToString("s");
        /// <summary>
        /// Only the time of day matters here. It is formatted with the current culture's short
        /// time, so it matches shift times that the API formats on the same machine.
        /// </summary>
        static string T(int hour) => DateTime.Today.AddHours(hour).ToShortTimeString();
        /// <summary>
        /// Ok() is applied to every reports call, so a test fails at the call if the status is not
        /// a success.
        /// </summary>
        static JToken Get(string url) => Api.Get("api/reports/" + url).Ok();
        /// <summary>
        /// Compares through ToString, so an int id matches a JSON number or string. Single throws
        /// when no row or more than one row matches, which makes each lookup also a uniqueness
        /// check.
        /// </summary>
        static JToken Row(JToken list, string key, object value) => list.Single(x => x[key].ToString() == value.ToString());

        /// <summary>
        /// Touching the lazy value in the constructor makes the setup run before any test body,
        /// even one that does not read W.
        /// </summary>
        public ReportsTests() => _ = week.Value;

        static DateTime Setup()
        {
            // From January to June the week is the first Friday on or after December 1; otherwise
            // it is the first Friday on or after January 8. Either way the seven days end within
            // the same calendar year, inside template 18001's date_trunc('year') range, and months
            // away from today's rows in department 18002.
            var today = DateTime.Today;
            var w = today.Month <= 6 ? new DateTime(today.Year, 12, 1) : new DateTime(today.Year, 1, 8);
            while (w.DayOfWeek != DayOfWeek.Friday) w = w.AddDays(1);
            Assert.NotNull(Api.Instance);
            // {0} is w. Relative to Friday 00:00, Ivy has approved 7–15 on Friday (+7 h) and on
            // Monday (+79 h). Max has approved 11–19 on Saturday (+35 h). Zoe has an unapproved
            // Sunday 7–15 (+55 h). Punches: Ivy Fri 7:00–15:10, Max Sat 10:58–17:00, Zoe only IN
            // Sun 7:00. Department 18002 rows are placed relative to current_date instead, around
            // today, day +3 and days +40/+41. schedulepunch totals appear to be minutes: 2550,
            // 2400 and 150 become 42.5, 40 and 2.5 hours in the tests.
            using (var db = new HRMSEntities())
                db.Database.ExecuteSqlCommand(@"
INSERT INTO dbo.department (departmentid, departmentname, adpcode, createdon, updatedon, isactive) VALUES (18001, 'Rpt Dept', 'R18001', localtimestamp, localtimestamp, true);
INSERT INTO dbo.employee (employeeid, firstname, lastname, rating, ssn, dob, dateofhire, maxhoursperweek, gender, adpfileno, adpstatus, isactive, iscollegestudent, homedepartment, createdon, updatedon) VALUES
 (18001, 'Ivy', 'Adams', '1', '1', current_date - interval '30 years 10 days', current_date, 40, 'F', 1800101, 'A', true, false, 'R18001', localtimestamp, localtimestamp),
 (18002, 'Max', 'Brook', '1', '2', current_date - interval '15 years 60 days', current_date, 18, 'M', 1800102, 'A', true, false, 'R18001', localtimestamp, localtimestamp),
 (18003, 'Zoe', 'Crane', '1', '3', NULL, current_date, 40, 'F', 1800103, 'A', true, false, 'R18001', localtimestamp, localtimestamp);
INSERT INTO dbo.employeedepartment (employeeid, departmentid) VALUES (18001, 18001), (18002, 18001), (18003, 18001);
INSERT INTO dbo.employeebadge (badgeid, adpfileno) VALUES ('B1800101', 1800101), ('B1800102', 1800102);
INSERT INTO dbo.scheduletemplate (templateid, templatename, departmentid, startdate, enddate, createdon, updatedon, isactive)
 VALUES (18001, 'Rpt template', 18001, date_trunc('year', {0}), date_trunc('year', {0}) + interval '1 year - 1 day', localtimestamp, localtimestamp, true);
INSERT INTO dbo.scheduletemplate (templateid, templatename, departmentid, createdon, updatedon, isactive) VALUES (18002, 'Rpt undated', 18001, localtimestamp, localtimestamp, true);
INSERT INTO dbo.shift (shiftid, shiftname, templateid, shifttimingid, daysofweek, rating, displayorder, childassociationcount, createdon, updatedon, isactive) VALUES
 (18001, 'Rpt open', 18001, 1, 'Fri,Sun,Mon', '1', 1, 0, localtimestamp, localtimestamp, true), (18002, 'Rpt mid', 18001, 2, 'Sat', '1', 2, 0, localtimestamp, localtimestamp, true);
INSERT INTO dbo.proposedscheduleentry (proposedscheduleentryid, shiftid, userid, employeeid, startdate, enddate, isapproved, createdate) VALUES
 (18001, 18001, 1, 18001, {0} + interval '7 hours', {0} + interval '15 hours', true, localtimestamp),
 (18002, 18002, 1, 18002, {0} + interval '35 hours', {0} + interval '43 hours', true, localtimestamp),
 (18003, 18001, 1, 18001, {0} + interval '79 hours', {0} + interval '87 hours', true, localtimestamp),
 (18004, 18001, 1, 18003, {0} + interval '55 hours', {0} + interval '63 hours', false, localtimestamp);
INSERT INTO dbo.punch (employeeid, punchdirection, punchdatetime, departmentid, username) VALUES
 (18001, 'OUT', {0} + interval '15 hours 10 minutes', 18001, 'admin'), (18001, 'IN', {0} + interval '7 hours', 18001, 'admin'),
 (18002, 'IN', {0} + interval '34 hours 58 minutes', 18001, 'admin'), (18002, 'OUT', {0} + interval '41 hours', 18001, 'admin'),
 (18003, 'IN', {0} + interval '55 hours', 18001, 'admin');
INSERT INTO dbo.vacation (employeeid, startdate, enddate, notes, userid, createdon, isactive) VALUES (18003, {0} + interval '4 days', {0} + interval '5 days', 'Rpt trip, by car', 1, localtimestamp, true),
 (18003, {0} + interval '1 day', {0} + interval '1 day', 'Rpt gone', 1, localtimestamp, false),
 (18003, current_date + 10, current_date + 10, 'Rpt gone', 1, localtimestamp, false);
INSERT INTO dbo.schedulepunch (adpfileno, shid, punchorder, ptype, shhrs, sdate, edate, dept1, total1, total2) VALUES (1800101, 1, 2, 'OP', 2550, {0}, {0}, 'R18001', 2400, 150);
INSERT INTO dbo.emailqueuelog (subject, body, fromemail, recipients, sendon, status, adpfileno) VALUES ('Rpt alert', '<p>Ivy <b>late</b></p>', 'hr@x', 'lead@x', {0} + interval '9 hours', 'Send', 1800101);
INSERT INTO dbo.labornotification (notificationtypeid, adpfileno, shifthours, createdon) VALUES (6, 1800102, 5.556, {0});
INSERT INTO dbo.temptblworkers (id, workerstatus) VALUES ('W1800101', 'Active'), ('W1800102', 'Active');
INSERT INTO dbo.temptblbaseremunerations (id, amountvalue, payperiodcodevalue) VALUES (18001, 20, 'Hourly'), (18002, 500, 'Salary');
INSERT INTO dbo.temptblworkassignments (id, primaryindicator, payrollfilenumber, standardhoursunitquantity, temptblworker_id, baseremuneration_id)
 VALUES (18001, true, '1800101', 40, 'W1800101', 18001), (18002, true, '1800102', 40, 'W1800102', 18002);
INSERT INTO dbo.temptblhomeorganizationalunits (namecodevalue, typecodevalue, temptblworkassignment_id) VALUES ('R18001', 'Department', 18001), ('R18001', 'Department', 18002);
INSERT INTO dbo.department (departmentid, departmentname, adpcode, createdon, updatedon, isactive) VALUES (18002, 'Rpt Dept 2', 'R18002', localtimestamp, localtimestamp, true);
INSERT INTO dbo.employee (employeeid, firstname, lastname, rating, ssn, dob, dateofhire, maxhoursperweek, gender, adpfileno, adpstatus, isactive, iscollegestudent, homedepartment, createdon, updatedon) VALUES
 (18004, 'Una', 'Dale', '1', '4', current_date - interval '30 years', current_date, 40, 'F', 1800104, 'A', true, false, 'R18002', localtimestamp, localtimestamp),
 (18005, 'Una', 'Dale', '1', '5', current_date - interval '40 years', current_date, 40, 'F', 1800105, 'A', true, false, 'R18002', localtimestamp, localtimestamp),
 (18006, 'Oli', 'Fern', '1', '6', current_date - interval '17 years 30 days', current_date, 28, 'M', 1800106, 'A', true, false, 'R18002', localtimestamp, localtimestamp);
INSERT INTO dbo.employeedepartment (employeeid, departmentid) VALUES (18004, 18002), (18005, 18002), (18006, 18002);
INSERT INTO dbo.scheduletemplate (templateid, templatename, departmentid, startdate, enddate, createdon, updatedon, isactive)
 VALUES (18003, 'Rpt now', 18002, current_date - 30, current_date + 30, localtimestamp, localtimestamp, true);
INSERT INTO dbo.shift (shiftid, shiftname, templateid, shifttimingid, daysofweek, rating, displayorder, childassociationcount, createdon, updatedon, isactive)
 VALUES (18003, 'Rpt now', 18003, 1, 'Mon,Tue,Wed,Thu,Fri,Sat,Sun', '1', 1, 0, localtimestamp, localtimestamp, true);
INSERT INTO dbo.proposedscheduleentry (proposedscheduleentryid, shiftid, userid, employeeid, startdate, enddate, isapproved, createdate) VALUES
 (18005, 18003, 1, 18004, current_date + 1 + interval '7 hours', current_date + 1 + interval '15 hours', true, localtimestamp),
 (18006, 18003, 1, 18004, current_date + 1 + interval '16 hours', current_date + 1 + interval '20 hours', true, localtimestamp),
 (18007, 18003, 1, 18004, current_date + 2 + interval '7 hours', current_date + 2 + interval '15 hours', true, localtimestamp),
 (18008, 18003, 1, 18005, current_date + 1 + interval '7 hours', current_date + 1 + interval '15 hours', true, localtimestamp),
 (18009, 18003, 1, 18006, current_date + 3 + interval '7 hours', current_date + 3 + interval '15 hours', true, localtimestamp),
 (18010, 18003, 1, 18005, current_date + 40 + interval '9 hours 10 minutes', current_date + 40 + interval '9 hours 5 minutes', true, localtimestamp),
 (18011, 18003, 1, 18006, current_date + 41 + interval '7 hours', current_date + 41 + interval '15 hours', true, localtimestamp);
INSERT INTO dbo.punch (employeeid, punchdirection, punchdatetime, departmentid, username) VALUES
 (18004, 'IN', current_date - 2 + interval '8 hours', 18002, 'admin'), (18004, 'IN', current_date - 1 + interval '8 hours', 18002, 'admin'),
 (18004, 'IN', current_date + interval '8 hours', 18002, 'admin'), (18004, 'IN', current_date + interval '12 hours 30 minutes', 18002, 'admin');
INSERT INTO dbo.punchissue (punchissueid, employeeid, notificationtypeid, createdon, isresolved, shifttypeid) VALUES (18001, 18006, 9, localtimestamp, true, 1), (18002, 18004, 9, localtimestamp, true, 1);
INSERT INTO dbo.scheduledeviation (punchissueid, departmentid, actualstart, actualend, scheduledeviationtypeid) VALUES
 (18001, 18002, current_date + 3 + interval '9 hours', current_date + 3 + interval '12 hours', 1), (18002, 18002, current_date + 3 + interval '7 hours', current_date + 3 + interval '15 hours', 3);
INSERT INTO dbo.equipment (equipmentid, categoryid, equipmentname, startinginventory, isfinite, ischeckedout, recorder, createdon, isactive)
 VALUES (18001, 1, 'Rpt radio', 1, false, false, 9, localtimestamp, true), (18002, 2, 'Rpt shirt', 10, true, false, 9, localtimestamp, true);", w);
            // Ivy's Monday shift moved through the issue desk; Ivy's photo; equipment out and one shirt back.
            Assert.True((bool)Api.Post("api/Issue", new
            {
                punchIssue = new { EmployeeId = Ivy, NotificationTypeId = 9, IssuesNotes = "Rpt", IssueCategoryId = 11, ShiftTypeId = 1 },
                scheduleEntries = new[] { new { ID = 18003, EmployeeID = Ivy, DepartmentID = Dept, StartTime = w.AddDays(3).AddHours(9), EndTime = w.AddDays(3).AddHours(12), EntryType = 1 } },
                weekStart = w.ToString("M/d/yyyy", CultureInfo.InvariantCulture),
                userId = 1
            }).Ok());
            // Only Ivy gets an image, so Max stays without one for the headshot checks.
            Api.Put("api/employee/image/" + Ivy, new { ConvertedImage = Png, ContentType = "image/png", FileName = "ivy.png" }).Ok();
            // Ivy takes both the radio and a shirt, and Max takes a shirt below. That gives the
            // shirt two checkouts today, which the statistics test counts.
            Api.Get("api/Equipment/CheckOutEquipments?badgeId=B1800101&equipmentIds=18001,18002&userName=admin").Ok();
            Api.Get("api/Equipment/CheckOutEquipments?badgeId=B1800102&equipmentIds=18002&userName=admin").Ok();
            // The check-in needs the transaction id of Ivy's shirt checkout. It is read back here
            // because the rows do not set it.
            var shirt = Row(Api.Get("api/Equipment/CheckedOutEquipmentsByEmployee/B1800101").Ok(), "EquipmentName", "Rpt shirt");
            // Returning only the shirt leaves Ivy's radio and Max's shirt outstanding. This is the
            // state the equipment test expects.
            Api.Get("api/Equipment/CheckedInEquipments?badgeId=B1800101&transactionIds=" + shirt["EquipmentTransactionId"] + "&userName=admin").Ok();
            // Returned once and cached by the Lazy field, so W is the same Friday for every test.
            return w;
        }

        // A 200 x 220 PNG of one colour.
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAAMgAAADcCAIAAAC6fXlEAAABmklEQVR42u3SMQ0AAAgEsZeDRCQiCwsMjE2q4HKZLngXCTAWxsJYYCyMhbHAWBgLY4GxMBbGAmNhLIwFxsJYGAuMhbEwFhgLY2EsMBbGwlhgLIyFscBYGAtjgbEwFsYCY2EsjAXGwlgYC4yFsTAWGAtjYSwwFsbCWGAsjIWxwFgYC2OBsTAWxgJjYSyMBcbCWBgLjIWxMBYYC2NhLDAWxsJYYCyMhbHAWBgLY4GxMBbGAmNhLIyFsVTAWBgLY4GxMBbGAmNhLIwFxsJYGAuMhbEwFhgLY2EsMBbGwlhgLIyFscBYGAtjgbEwFsYCY2EsjAXGwlgYC4yFsTAWGAtjYSwwFsbCWGAsjIWxwFgYC2OBsTAWxgJjYSyMBcbCWBgLjIWxMBYYC2NhLDAWxsJYYCyMhbHAWBgLY4GxMBbGAmNhLIwFxsJYGAtjqYCxMBbGAmNhLIwFxsJYGAuMhbEwFhgLY2EsMBbGwlhgLIyFscBYGAtjgbEwFsYCY2EsjAXGwlgYC4yFsTAWGAtjYSwwFsbCWGAsjIWx4GYB5TbBIIc4AlkAAAAASUVORK5CYII=";

        /// <summary>
        /// Headshot and employee lists of department 18001, with ages worked out from birth dates.
        /// </summary>
        [Fact]
        public void EmployeeReportsListTheDepartmentWithAgesAndHeadShots()
        {
            var staff = Get("departmentwiseemployees/" + Dept);
            // Zoe, with no birth date and no approved shift, is still listed, third in last-name
            // order.
            Assert.Equal(new[] { "Adams", "Brook", "Crane" }, staff.Select(x => (string)x["LastName"]));
            // Birth dates of current_date less 30 years 10 days and less 15 years 60 days give
            // ages 30 and 15, whatever today is.
            Assert.Equal(new[] { 30, 15 }, new[] { Ivy, Max }.Select(id => (int)Row(staff, "EmployeeID", id)["Age"]));
            // Zoe's vacation at today + 10 is inactive, so its date must not appear in her
            // Vacation text.
            Assert.DoesNotContain(DateTime.Today.AddDays(10).ToShortDateString(), (string)Row(staff, "EmployeeID", Zoe)["Vacation"]);
            var shots = Get("departmentwiseemployeesheadshots/" + Dept);
            // Max never had an image stored, and the headshot report gives the text N/A for him.
            Assert.Equal("N/A", (string)Row(shots, "EmployeeID", Max)["Image"]);
            var png = Convert.FromBase64String((string)Row(shots, "EmployeeID", Ivy)["Image"]);
            // In a PNG header, bytes 19 and 23 are the low bytes of width and height. Expecting
            // 174 and 184, not 200 and 220, shows the endpoint returns an image with different
            // dimensions than the one uploaded.
            Assert.Equal(new byte[] { 174, 184 }, new[] { png[19], png[23] });
            var all = Get("employeesheadshots/");
            Assert.Equal("Ivy Adams", (string)Row(all, "EmployeeID", Ivy)["FullName"]);
            // The all-departments list leaves out Max, the one without an image, unlike the
            // department list above.
            Assert.DoesNotContain(all, x => (int)x["EmployeeID"] == Max);
        }

        /// <summary>
        /// Shift grids for department 18001 on W, plus the same-name check in department 18002.
        /// </summary>
        [Fact]
        public void ShiftReportsListApprovedStaffPerShiftAndDay()
        {
            var rows = Get($"shiftsbydepartment/?departmentId={Dept}&selectedDate={At(0)}&employeeDetail=true&inActive=false");
            // With employeeDetail=true, employee rows come before shift rows and carry the
            // employee's name in ShiftName.
            Assert.Equal(new[] { "Ivy Adams", "Max Brook" }, rows.Take(2).Select(x => (string)x["ShiftName"]));
            // Monday still shows 8 hours for Ivy, the length of the approved 7–15 entry, although
            // the issue desk set 9–12 for that day.
            Assert.Equal(8.0, (double)Row(rows[0]["DaysOfWeekEmployees"], "DayName", "Monday")["schedhours"]);
            Assert.Equal("Ivy Adams", (string)Row(Row(rows, "ShiftName", "Rpt open")["DaysOfWeekEmployees"], "DayName", "Friday")["DayValue"]);
            // Rpt mid is set for Saturday only, and Max is its one approved entry.
            Assert.Equal("Saturday", (string)Row(rows, "ShiftName", "Rpt mid")["DaysOfWeekEmployees"].Single()["DayName"]);
            // Two employees of the same name keep a row each.
            Assert.Equal(2, Get($"shiftsbydepartment/?departmentId=18002&selectedDate={DateTime.Today:s}&employeeDetail=true&inActive=false").Count(x => (string)x["ShiftName"] == "Una Dale"));

            // Unlike shiftsbydepartment, this list keeps Zoe, third, with an empty day list. Her
            // only entry is not approved.
            var all = Row(Get($"shiftsbyalldepartment/?selectedDate={At(0)}&employeeDetail=true&inActive=false&DeptartmentId={Dept}"), "DepartmentID", Dept);
            Assert.Equal("Rpt Dept", (string)all["DepartmentName"]);
            var shifts = all["lstShiftByDepartment"];
            Assert.Equal(new[] { "Ivy Adams", "Max Brook", "Zoe Crane", "Rpt open", "Rpt mid" }, shifts.Select(x => (string)x["ShiftName"]));
            Assert.Equal(new[] { "Friday", "Monday" }, shifts[0]["DaysOfWeekEmployees"].Select(x => (string)x["DayName"]));
            // shifts[2] is Zoe. Her Sunday entry is unapproved, so no day appears.
            Assert.Empty(shifts[2]["DaysOfWeekEmployees"]);
            Assert.Equal("Max Brook", (string)shifts[4]["DaysOfWeekEmployees"].Single()["DayValue"]);

            // Zoe is absent here, since she has no approved entry in the week.
            var one = Get($"employeesandshifts/?departmentId={Dept}&selectedDate={At(0)}");
            Assert.Equal(new[] { "Ivy Adams", "Max Brook" }, one.Select(x => (string)x["EmployeeName"]));
            Assert.Equal(new[] { "Friday", "Monday" }, one[0]["Shifts"].Select(x => (string)x["DayName"]));
            var max = Row(Get($"allemployeesandshifts/?selectedDate={At(0)}&IsGroupbyDepartment=true"), "EmployeeID", Max);
            // Max's age 15 and his home department name come from the employee row. The shift name
            // comes from the Saturday entry.
            Assert.Equal(new object[] { 15, "Rpt Dept", "Rpt mid" }, new object[] { (int)max["Age"], (string)max["HomeDepartmentName"], (string)max["Shifts"].Single()["DayValue"].Single()["ShiftName"] });
        }

        /// <summary>
        /// Weekly hours on W for department 18001, compared across the four weekly reports.
        /// </summary>
        [Fact]
        public void WeeklyHourReportsCompareScheduledWithWorkedHours()
        {
            var sched = Get($"EmployeesSchedHoursBYDepartment?departmentId={Dept}&selectedWeek={Wk}");
            // Ivy's two 8-hour entries give 16 and Max's one gives 8. Zoe's unapproved entry adds
            // no row.
            Assert.Equal(new[] { 16.0, 8.0 }, sched.Select(x => (double)x["Schedulehours"]));
            // A shift that ends before it starts counts below zero, and nothing of it passes to the next employee.
            Assert.Equal(new[] { 8.0 }, Get($"EmployeesSchedHoursBYDepartment?departmentId=18002&selectedWeek={DateTime.Today.AddDays(40).ToString("M/d/yyyy", CultureInfo.InvariantCulture)}").Select(x => (double)x["Schedulehours"]));
            var ivy = Row(Get($"EmployeesWeeklyHoursAnalysis?departmentId={Dept}&selectedWeek={Wk}"), "EmployeeID", Ivy);
            // 15 equals Ivy's two entries at 7.5 each, the same 7.5 the labor analysis reports as
            // Friday scheduled and Monday original.
            Assert.Equal(15.0, (double)ivy["schedHours"]);
            // 7.67 is 8 h 10 min between Ivy's Friday punches less half an hour. Max's 5.53
            // elsewhere is his 6 h 2 min less the same.
            Assert.Equal(7.67, (double)ivy["WorkedHours"], 2);
            var ot = Get($"EmployeesOverTimeTracking?departmentId={Dept}&selectedWeek={Wk}").Single();
            // The figures match Ivy's schedulepunch row read as minutes: 2550 / 60 = 42.5 hours to
            // date and 150 / 60 = 2.5 overtime. Max has no such row, so he is not listed.
            Assert.Equal(new object[] { "Ivy Adams", 42.5, "OT", 2.5 }, new object[] { (string)ot["EmployeeName"], (double)ot["HoursToDate"], (string)ot["TimeLeftToOverTime"], (double)ot["OverTimeHours"] });
            var dept = Row(Get($"DepartmentWeeklyHoursAnalysis?selectedWeek={Wk}"), "DepartmentID", Dept);
            // 24 is the 16 + 8 scheduled hours. workedMinutes holds 42.5, Ivy's 2550 minutes as
            // hours. The discrepancy is 42.5 − 24 = 18.5.
            Assert.Equal(new object[] { 24.0, 42.5, 18.5, "Ivy Adams" }, new object[] { (double)dept["totalSchedHours"], (double)dept["workedMinutes"], (double)dept["discrep"], (string)dept["EmployeeName"] });
            // The next department, where nobody punched, names nobody.
            Assert.Equal("", (string)Row(Get($"DepartmentWeeklyHoursAnalysis?selectedWeek={Wk}"), "DepartmentID", 18002)["EmployeeName"]);
        }

        /// <summary>
        /// Per-day regular and approved hours for the week of W.
        /// </summary>
        [Fact]
        public void DepartmentalDailyHoursGiveWorkedAndApprovedHoursPerDay()
        {
            var dept = Row(Get($"GetDepartmentalDailyHour?selectedDate={At(0)}"), "DepartmentName", "Rpt Dept");
            var days = dept["DailyHours"];
            // The seven days begin on Friday, the weekday of W.
            Assert.Equal(7, days.Count());
            Assert.Equal("Friday", (string)days[0]["Day"]);
            // Friday 7.67 and Saturday 5.53 come from the punches. Sunday is 0 because Zoe never
            // punched out. Monday is 0 because nobody punched.
            Assert.Equal(new[] { 7.67m, 5.53m, 0m, 0m }, days.Take(4).Select(x => (decimal)x["REGHours"]));
            // Sunday's approved hours are 0 because Zoe's entry is not approved. Monday shows
            // Ivy's full 8 hours.
            Assert.Equal(new[] { 8m, 8m, 0m, 8m }, days.Take(4).Select(x => (decimal)x["APPRVDHours"]));
            // 7.67 + 5.53 = 13.2 regular and 8 × 3 = 24 approved, so the difference is 13.2 − 24 =
            // −10.8.
            Assert.Equal(new[] { 13.2m, 24m, -10.8m }, new[] { (decimal)dept["REGTotal"], (decimal)dept["APPRVDTotal"], (decimal)dept["DIFFTotal"] });
        }

        /// <summary>
        /// Per-day shift text, hours and colours in the schedule summary, then the
        /// call-availability grid.
        /// </summary>
        [Fact]
        public void ScheduleSummaryAndCallAvailabilityShowEachDayOfTheWeek()
        {
            // The keys are spelt as the report returns them, including Satuarday.
            var days = new[] { "Friday", "Satuarday", "Sunday", "Monday" };
            var summary = Get($"GetDepartmentalScheduleSummary?departmentId={Dept}&selectedWeek={Wk}");
            Assert.Equal(new[] { Ivy, Max }, summary.Select(x => (int)x["EmployeeID"]));
            var ivy = summary[0];
            Assert.Equal(Dept, (int)ivy["DepartmentID"]);
            // Monday shows the 9–12 set through the issue desk, not the approved 7–15 entry.
            Assert.Equal(new[] { $"{T(7)} - {T(15)}", "Off", "Off", $"{T(9)} - {T(12)}" }, days.Select(d => (string)ivy[d + "shift"]));
            // An off day shows XX in the hours column and Off in the shift column.
            Assert.Equal(new[] { "8.00", "XX", "XX", "3.00" }, days.Select(d => (string)ivy[d + "hours"]));
            // Only the day changed through the issue desk has the pink #ffd7d7. Friday has
            // Transparent and off days have an empty string.
            Assert.Equal(new[] { "Transparent", "", "", "#ffd7d7" }, days.Select(d => (string)ivy[d + "BackgroundColor"]));
            // 8 on Friday plus 3 on Monday gives 11.
            Assert.Equal(11.0, (double)ivy["totalWeekHours"]);
            // Max, aged 15, has two stars before his name in bold. The roll call below gives
            // 17-year-old Oli a single star.
            Assert.Equal("<b>** Brook Max</b>", (string)summary[1]["EmployeeFullName"]);

            var call = Get($"GetCallAvailability?departmentId={Dept}&selectedWeek={Wk}");
            // Zoe, left out of the summary, appears here.
            Assert.Equal(new[] { Ivy, Max, Zoe }, call.Select(x => (int)x["EmployeeID"]));
            // Only the active vacation, from W + 4 to W + 5 days, shows, on Tuesday and Wednesday.
            // Its comma is shown as a semicolon. The inactive Saturday vacation leaves Saturday
            // Off.
            Assert.Equal(new[] { "Off", "Off", "Vacation - Rpt trip; by car", "Vacation - Rpt trip; by car" }, new[] { "Friday", "Satuarday", "Tuesday", "Wednesday" }.Select(d => (string)call[2][d + "shift"]));
            // Zoe has no approved entry in the week, so her total is 0.
            Assert.Equal(0.0, (double)call[2]["totalWeekHours"]);
            // Days in a row: IN today (twice) and the two days before, then approved entries tomorrow (twice) and the day after.
            var now = Get($"GetCallAvailability?departmentId=18002&selectedWeek={DateTime.Today.ToString("M/d/yyyy", CultureInfo.InvariantCulture)}");
            // Una's days are today − 2, today − 1, today, tomorrow and the day after. Two punches
            // today and two entries tomorrow each count once, giving 5.
            Assert.Equal("5", (string)Row(now, "EmployeeID", 18004)["TotalConsicutiveDays"]);
        }

        /// <summary>
        /// Hours and wages per employee, and the per-day labor analysis, for department 18001 in
        /// the week of W.
        /// </summary>
        [Fact]
        public void LaborReportsSplitHoursAndWagesByPayCode()
        {
            var alloc = Get($"GetEmployeeLaborAllocationbyDepartment?weekStart={Wk}").Where(x => (string)x["DepartmentName"] == "Rpt Dept").ToList();
            Assert.Equal(new[] { "Adams Ivy", "Brook Max" }, alloc.Select(x => (string)x["EmployeeName"]));
            // The punched hours less half an hour, the same as the weekly and daily reports.
            Assert.Equal(new[] { 7.67, 5.53 }, alloc.Select(x => Math.Round((double)x["HourTotal"], 2)));
            // Ivy is paid 20 per hour, so 7.6667 × 20 = 153.33. Max is salaried at 500, which is
            // kept as is and not scaled by hours.
            Assert.Equal(new[] { 153.33, 500 }, alloc.Select(x => Math.Round((double)x["WageTotal"], 2)));
            // Both employees have R18001 as home department, the ADP code of Rpt Dept.
            Assert.All(alloc, x => Assert.True((bool)x["IsHomeDepartment"]));
            var items = Get($"GetLaborAnalysisReportItems?departmentId={Dept}&selectedWeek={Wk}");
            // Two items, Ivy then Max. Zoe has no approved entry.
            Assert.Equal(2, items.Count());
            var ivy = items[0];
            Assert.Equal(new object[] { "Rpt Dept", $"{T(7)} - {T(15)}", 7.5, 7.67 }, new object[] { (string)ivy["HomeDepartment"], (string)ivy["FridayShiftTime"], (double)ivy["FridayScheduledHours"], Math.Round((double)ivy["FridayActualHours"], 2) });
            Assert.Equal(new object[] { "#ffd7d7", 3.0, 7.5 }, new object[] { (string)ivy["MondayBackgroundColor"], (double)ivy["MondayScheduledHours"], (double)ivy["MondayOriginalHours"] });
            // Current wages are (7.5 Friday + 3 Monday) × 20 = 210. Original wages are (7.5 + 7.5)
            // × 20 = 300.
            Assert.Equal(new[] { 10.5 * 20, 15 * 20.0 }, new[] { (double)ivy["CurrentRegularWageTotal"], (double)ivy["OriginalRegularWageTotal"] });
            Assert.Equal(500.0, (double)items[1]["ActualRegularWageTotal"]);
        }

        /// <summary>
        /// Punch history, last and open punches, and alert and labor-notification reports.
        /// </summary>
        [Fact]
        public void PunchAndAlertReportsFollowTheEmployeesPunchesAndMail()
        {
            var history = Get($"GetPunchHistory?startDate={At(0)}&endDate={At(1)}&ADPFileNo=1800101&IsTerminated=false");
            // Ivy's OUT row was inserted before her IN row, so this order comes from the punch
            // times.
            Assert.Equal(new[] { "IN", "OUT" }, history.Select(x => (string)x["PunchDirection"]));
            Assert.Equal("Rpt Dept", (string)history[0]["DepartmentName"]);
            // An empty ADPFileNo lists every employee. Four rows means the end date covers all of
            // Saturday: Ivy's two Friday punches and Max's two Saturday punches. Zoe's Sunday
            // punch is outside the range.
            Assert.Equal(4, Get($"GetPunchHistory?startDate={At(0)}&endDate={At(1)}&ADPFileNo=&IsTerminated=false").Count(x => (string)x["DepartmentName"] == "Rpt Dept"));
            var last = Row(Get("GetEmployeePunches"), "EmployeeName", "Ivy Adams");
            // 15 + 1 / 6.0 is 15:10, Ivy's OUT punch.
            Assert.Equal(new[] { On(0, 7), On(0, 15 + 1 / 6.0) }, new[] { (DateTime)last["InPunch"], (DateTime)last["OutPunch"] });
            // Compared through the enum's int value. The report returns the day as a number.
            Assert.Equal((int)DayOfWeek.Friday, (int)last["LastPunchDay"]);
            var open = Get("GetOutstandingPunches");
            // Zoe has an IN on Sunday at 7:00 without a matching OUT, so she is still open. Names
            // here are written last name first.
            Assert.Equal(On(2, 7), (DateTime)Row(open, "EmployeeName", "Crane, Zoe")["PunchDateTime"]);
            Assert.DoesNotContain(open, x => (string)x["EmployeeName"] == "Adams, Ivy");

            // The alert was sent at W + 9 h, so a range from W to W finds it.
            var mail = Row(Get($"GetAlertHistory?startDate={At(0)}&endDate={At(0)}"), "Subject", "Rpt alert");
            // The stored body's HTML tags are gone in the returned text.
            Assert.Equal(new[] { "Ivy late", "Adams" }, new[] { (string)mail["Body"], (string)mail["LastName"] });
            Assert.Equal("Rpt alert", (string)Get($"EmployeeGetAlertHistory?startDate={At(0)}&endDate={At(0)}&EmployeeId={Ivy}").Single()["Subject"]);
            // Employee id 0 matches no one, so the list is empty.
            Assert.Empty(Get($"EmployeeGetAlertHistory?startDate={At(0)}&endDate={At(0)}&EmployeeId=0"));
            var labor = Row(Get("GetLaborNotificationItems"), "ADPFileNumber", 1800102);
            // shifthours 5.556 is returned rounded to 5.56.
            Assert.Equal(new object[] { "Brook, Max", 5.56, "Late check in" }, new object[] { (string)labor["EmployeeName"], (double)labor["HoursWorked"], (string)labor["Reason"] });
        }

        /// <summary>
        /// Equipment totals after the setup's checkouts: Ivy took the radio and a shirt and
        /// returned the shirt, and Max took a shirt.
        /// </summary>
        [Fact]
        public void EquipmentReportsCountCheckoutsAndWhatIsStillOut()
        {
            // Only the shirt is a finite item, so the radio has no rows here.
            var finite = Get("GetFiniteItemHistory").Where(x => (string)x["Text"] == "Rpt shirt");
            // Ivy's shirt came back and Max's did not.
            Assert.Equal(new[] { "Adams, Ivy:Yes", "Brook, Max:No" }, finite.Select(x => x["EmployeeName"] + ":" + x["IsReturned"]).OrderBy(x => x));
            var outstanding = Get("Getoutstandingitemsbyemployee").Where(x => ((string)x["EquipmentName"]).StartsWith("Rpt"));
            Assert.Equal(new[] { "Ivy:Rpt radio", "Max:Rpt shirt" }, outstanding.Select(x => x["FirstName"] + ":" + x["EquipmentName"]).OrderBy(x => x));
            var totals = Get("GetUnreturnedTotalbyitem");
            // One radio with Ivy and one shirt with Max are still out.
            Assert.Equal(new[] { 1, 1 }, new[] { "Rpt radio", "Rpt shirt" }.Select(n => (int)Row(totals, "EquipmentName", n)["ItemTotal"]));
            var today = DateTime.Today;
            // Both shirt checkouts happened today, when the setup ran.
            Assert.Equal(2, (int)Row(Get($"GetEquipmentStatistics?StartDate={today:s}&EndDate={today:s}"), "EquipmentName", "Rpt shirt")["Count"]);
            // A range that starts tomorrow has no shirt checkouts.
            Assert.DoesNotContain(Get($"GetEquipmentStatistics?StartDate={today.AddDays(1):s}&EndDate={today.AddDays(9):s}"), x => (string)x["EquipmentName"] == "Rpt shirt");
        }

        /// <summary>
        /// Roll calls for Saturday evening and Friday noon in 18001, a saved submission, and
        /// deviation rows in 18002.
        /// </summary>
        [Fact]
        public void RollCallShowsPunchesAndKeepsASubmission()
        {
            // At 18:00 on Saturday only Max is listed. He punched out at 17:00, so IsCheckedIn is
            // false. His check-in is the 10:58 punch.
            var max = Get($"DailyRollcall?departmentId={Dept}&reportDateTime={At(1, 18)}").Single();
            Assert.Equal(new object[] { "** Max Brook ", false, On(1, 10 + 58 / 60.0), On(1, 17), "Scheduled" },
                new object[] { (string)max["Employeename"], (bool)max["IsCheckedIn"], (DateTime)max["CheckInTime"], (DateTime)max["CheckOutTime"], (string)max["ShiftEntryType"] });
            var roll = Get($"DailyRollcall?departmentId={Dept}&reportDateTime={At(0, 12)}");
            // At Friday noon only Ivy is listed, checked in since her 7:00 punch.
            var ivy = roll.Single();
            Assert.Equal(new object[] { true, $"{T(7)} - {T(15)}" }, new object[] { (bool)ivy["IsCheckedIn"], (string)ivy["ShiftTimes"] });

            // The fetched roll is edited and posted back. The saved copy must keep this break
            // time.
            ivy["BreakOutTime"] = On(0, 10);
            Assert.True((bool)Api.Post($"api/reports/SaveDailyRollcallsubmission?userId=1&Workingweek={At(0)}&departmentId={Dept}&Issubmitted=true", roll).Ok());
            var kept = Get($"DailyRollcallsubmisson?departmentId={Dept}&reportDateTime={At(0, 12)}").Single();
            Assert.Equal(new object[] { "Ivy Adams", true, On(0, 10) }, new object[] { (string)kept["Employeename"], (bool)kept["IsSubmit"], (DateTime)kept["BreakOutTime"] });
            // The submission was made for Workingweek W, so W is the only submitted date for
            // 18001.
            Assert.Equal(W, (DateTime)Get($"GetRollcallsubmissondates?departmentId={Dept}").Single()["SubmittedDate"]);
            // Department id 0 returns dates across departments, and W is among them.
            Assert.Contains(Get("GetRollcallsubmissondates?departmentId=0"), x => (DateTime)x["SubmittedDate"] == W);

            // Deviation rows: a deletion reads so, a 17-year-old's marker is that of the scheduled rows, and they are kept with the department.
            var day = DateTime.Today.AddDays(3);
            // Day + 3 has Oli's 7–15 entry, a deviation of 9–12 for him and a deviation of type 3
            // for Una (18004) spanning 7–15.
            var changes = Get($"DailyRollcall?departmentId=18002&reportDateTime={day.AddHours(12):s}");
            // Row also checks that only one Una Dale row appears. The other Una (18005) has
            // nothing on day + 3.
            Assert.Equal("Entry deleted", (string)Row(changes, "Employeename", "Una Dale")["ShiftTimes"]);
            // Oli's scheduled entry and his deviation make two rows, both with his one-star
            // marker.
            Assert.Equal(2, changes.Count(x => (string)x["Employeename"] == "* Oli Fern "));
            Assert.True((bool)Api.Post($"api/reports/SaveDailyRollcallsubmission?userId=1&Workingweek={day:s}&departmentId=18002&Issubmitted=true", changes).Ok());
            // Both of Oli's rows survive the save and the read back.
            Assert.Equal(2, Get($"DailyRollcallsubmisson?departmentId=18002&reportDateTime={day.AddHours(12):s}").Count(x => (string)x["Employeename"] == "* Oli Fern "));
        }

        /// <summary>
        /// Proposed-schedule previews, which include unapproved entries, and the weekly schedule
        /// text.
        /// </summary>
        [Fact]
        public void SchedulePreviewsAndWeeklyScheduleShowTheWeek()
        {
            var proposed = Get($"PreviewProsposedSchedule?departmentId={Dept}&weekStart={At(0)}");
            // The entries come back in order of start time, so Zoe's Sunday 18004 comes before
            // Ivy's Monday 18003. Unapproved entries are included.
            Assert.Equal(new[] { 18001, 18002, 18004, 18003 }, proposed.Select(x => (int)x["ProposedScheduleEntryID"]));
            Assert.False((bool)proposed[2]["IsApproved"]);
            var open = Row(Get($"GetPreviewProposedSchedules?departmentId={Dept}&selectedWeekStart={Wk}"), "ShiftName", "Rpt open");
            // The preview keeps Zoe's unapproved Sunday under Rpt open, which the approved-only
            // reports leave out.
            Assert.Equal(new[] { "Friday:Ivy Adams", "Monday:Ivy Adams", "Sunday:Zoe Crane" }, open["DaysOfWeekEmployees"].Select(x => x["DayName"] + ":" + x["DayValue"]).OrderBy(x => x));

            var weekly = Get($"WeeklyEmployeeSchedule?departmentId={Dept}&selectedWeek={At(0)}");
            Assert.Equal(new[] { "Ivy Adams", "Max Brook" }, weekly.Select(x => (string)x["EmployeeName"]));
            // ScheduleDay1 is Friday, the first day of the week.
            Assert.Contains($"Rpt open<br /><b>SHIFT TIME(S):</b><br />{T(7)} - {T(15)}", (string)weekly[0]["ScheduleDay1"]);
            Assert.EndsWith("Day Off", (string)weekly[0]["ScheduleDay2"]);
            // ScheduleDay4 is Monday, which shows the time set through the issue desk.
            Assert.Contains($"{T(9)} - {T(12)}", (string)weekly[0]["ScheduleDay4"]);
        }

        [Fact]
        public void HtmlTestPageGreetsTheEncodedName()
        {
            // %3C and %3E decode to < and >, so the name is <Ann>.
            var html = Api.Get("api/reports/ReturnTypeHTMLTest?name=%3CAnn%3E");
            Assert.Equal("text/html", html.Is(HttpStatusCode.OK).Response.Content.Headers.ContentType.MediaType);
            // The name comes back HTML-encoded inside the heading.
            Assert.Contains("<h2>Welcome &lt;Ann&gt;</h2>", html.Text);
        }

        [Theory]
        [InlineData("departmentwiseemployees/0", HttpStatusCode.NotFound)]
        [InlineData("departmentwiseemployees/999999", HttpStatusCode.NotFound)]
        [InlineData("departmentwiseemployeesheadshots/999999", HttpStatusCode.NotFound)]
        [InlineData("shiftsbydepartment/?departmentId=0&selectedDate=2026-01-02&employeeDetail=true&inActive=false", HttpStatusCode.NotFound)]
        [InlineData("employeesandshifts/?departmentId=0&selectedDate=2026-01-02", HttpStatusCode.NotFound)]
        [InlineData("EmployeesSchedHoursBYDepartment?departmentId=18001&selectedWeek=2026-01-02", HttpStatusCode.InternalServerError)]
        [InlineData("EmployeesWeeklyHoursAnalysis?departmentId=0&selectedWeek=1/2/2026", HttpStatusCode.NotFound)]
        [InlineData("EmployeesOverTimeTracking?departmentId=18001&selectedWeek=2.1.2026", HttpStatusCode.InternalServerError)]
        [InlineData("DepartmentWeeklyHoursAnalysis?selectedWeek=13/1/2026", HttpStatusCode.InternalServerError)]
        [InlineData("GetLaborAnalysisReportItems?departmentId=18001&selectedWeek=x", HttpStatusCode.BadRequest)]
        [InlineData("GetEmployeeLaborAllocationbyDepartment?weekStart=", HttpStatusCode.InternalServerError)]
        [InlineData("GetDepartmentalScheduleSummary?departmentId=0&selectedWeek=1/2/2026", HttpStatusCode.NotFound)]
        [InlineData("GetCallAvailability?departmentId=18001&selectedWeek=01-02-2026", HttpStatusCode.InternalServerError)]
        [InlineData("PreviewProsposedSchedule?departmentId=0&weekStart=2026-01-02", HttpStatusCode.NotFound)]
        [InlineData("GetPreviewProposedSchedules?departmentId=18001&selectedWeekStart=2026/1/2", HttpStatusCode.InternalServerError)]
        public void ReportsRefuseADepartmentIdOfZeroOrAWeekInTheWrongForm(string url, HttpStatusCode status)
        {
            // Rows with departmentId 0 pass a week in M/d/yyyy or a date in yyyy-MM-dd, forms the
            // tests above use, so they reach the department check. Rows with 18001 use week forms
            // the reports refuse, with status 500 or, in one case, 400.
            var answer = Api.Get("api/reports/" + url).Is(status);
            // One of three messages covers zero ids, unknown departments and malformed weeks.
            Assert.Matches("less than equal to 0|No such department|Working Week is inappropriate", answer.Text);
        }
    }
}
