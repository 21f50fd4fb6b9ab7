/*
 * Exercises the issue and week-list endpoints over HTTP through the Api helper, and writes
 * schedule rows straight into HRMSEntities for setup. Schedule builds a department, template and
 * shift under one random name, plus three entries in a pay-period week found by WeekOf. The
 * deviation tests then file issues whose schedule entries refer to those entry ids, and read the
 * week back through EntriesOf or LoadScheduleEntries. Add posts an issue and recovers its id from
 * the newest-first issue list, so most tests start with it. Week strings pass through W, the
 * M/d/yyyy form the endpoints accept.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using MelnoLio.Repository;
using MelnoLio.Repository.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// The issue desk (IssueController, and the week list of EmployeePortalController): punch issues,
    /// their lookups, schedule entries and week lists. Every issue is left resolved, since an open one
    /// blocks the employee's punches; schedules go into weeks far ahead, in departments of their own.
    /// </summary>
    public class IssueDeskTests
    {
        /// <summary>
        /// Admin is the user id sent with every body and expected back as resolver and last editor.
        /// The three type values must match the ids that DeviationTypesAreTheKindsOfScheduleEntry
        /// reads from the server. Type 0 marks an original entry, which is not stored as a
        /// deviation.
        /// </summary>
        private const int Admin = 1, Deviation = 1, NewChange = 2, Deletion = 3;

        /// <summary>
        /// Invariant culture with M/d/yyyy gives slashes and no leading zeros whatever the
        /// machine's culture. The endpoints refuse dashed week forms, as
        /// ScheduleEntriesNeedAnEmployeeAndAWeek shows.
        /// </summary>
        private static string W(DateTime day) => day.ToString("M/d/yyyy", CultureInfo.InvariantCulture);

        /// <summary>The pay-period week that holds the day.</summary>
        private static DateTime WeekOf(DateTime day)
        {
            // Dropping the time of day means that hours added to the week start land on exact
            // clock hours.
            day = day.Date;
            while (day.DayOfWeek != CommonSettings.PayPeriodStart) day = day.AddDays(-1);
            return day;
        }

        /// <summary>
        /// A department of its own with one shift, and the employee's approved entries on the first two
        /// days of the week that is weeksAhead away (07:00-15:00), plus an unapproved one on the third.
        /// </summary>
        private static (int Dept, string Shift, DateTime Week, int[] Entries) Schedule(int employeeId, int weeksAhead)
        {
            // Each caller passes its own distance, so its week stays apart from the current week
            // the other tests read. SaveScheduleEntries is the exception and builds two
            // departments in the same week.
            var week = WeekOf(DateTime.Today.AddDays(7 * weeksAhead));
            // Eight hex digits of a new Guid make the shift, template and department names unique
            // per call. The department then holds only this call's rows.
            var name = "Desk " + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var db = new HRMSEntities())
            {
                // The department and template are created through navigation properties and saved
                // together with the shift. The template spans exactly the seven days of the week.
                var shift = new Shift { ShiftName = name, ShiftTimingId = 1, DisplayOrder = 1, IsActive = true,
                    ScheduleTemplate = new ScheduleTemplate { TemplateName = name, IsActive = true, StartDate = week, EndDate = week.AddDays(6),
                        Department = new Department { DepartmentName = name, ADPCode = name, IsActive = true } } };
                // Add returns the tracked entity, and ToList runs the Select at once so that all
                // three entries are added before SaveChanges; left lazy, none would be saved. Days
                // 0 and 1 are approved (d < 2) and day 2 is not, each from 07:00 to 15:00.
                var entries = Enumerable.Range(0, 3).Select(d => db.ProposedScheduleEntries.Add(new ProposedScheduleEntry { Shift = shift, UserID = Admin,
                    EmployeeID = employeeId, StartDate = week.AddDays(d).AddHours(7), EndDate = week.AddDays(d).AddHours(15), IsApproved = d < 2, CreateDate = DateTime.Now })).ToList();
                db.SaveChanges();
                // Ids are read after SaveChanges, once the store has filled them in, and
                // DepartmentId gets its value from the saved Department. Only the two approved
                // entries' ids are returned, in day order.
                return (shift.ScheduleTemplate.DepartmentId.Value, name, week, entries.Take(2).Select(e => e.ProposedScheduleEntryID).ToArray());
            }
        }

        /// <summary>
        /// EndTime is derived from the start: a start at 08:00 with hours 8 ends at 16:00.
        /// </summary>
        private static object Entry(int id, int employeeId, int dept, DateTime start, int hours, int type) =>
            new { ID = id, EmployeeID = employeeId, DepartmentID = dept, StartTime = start, EndTime = start.AddHours(hours), EntryType = type };

        /// <summary>
        /// Shapes the body for both api/Issue and Save: the punch issue, its schedule entries and
        /// the week as a string. Notification 9 is the type that NotificationTypesAreTheActiveOnes
        /// expects to be Schedule change. An id of 0 leaves the issue unnumbered.
        /// </summary>
        private static object Issue(int employeeId, bool resolved, string notes, int id = 0, int notification = 9, int? category = null, int? reason = null,
            string week = null, params object[] entries) =>
            new { punchIssue = new { PunchIssueId = id, EmployeeId = employeeId, NotificationTypeId = notification, IssuesNotes = notes, IsResolved = resolved,
                IssueCategoryId = category, IssueReasonId = reason, ShiftTypeId = 1 }, scheduleEntries = entries, weekStart = week, userId = Admin };

        /// <summary>Files the issue through api/Issue and gives its id, the employee's newest.</summary>
        private static int Add(object issue, int employeeId)
        {
            // The post must answer true, but the new id is taken from the list rather than from
            // that answer.
            Assert.True((bool)Api.Post("api/Issue", issue).Ok());
            // The list comes newest first, which
            // IssueListSummarisesTheIssuesOfTheUsersEmployeesNewestFirst checks. So the first row
            // for the employee is the issue just filed, as long as no other issue for that
            // employee is filed between the two calls.
            return (int)Api.Get($"api/Issue/GetAllIssueList/{Admin}").Ok().First(s => (int)s["EmployeeID"] == employeeId)["PunchIssueId"];
        }

        /// <summary>
        /// With a null body the endpoint reads the employee's stored entries for the week. When
        /// entries are given, it filters those instead, as
        /// GivenEntriesAreFilteredToTheEmployeesWeek shows.
        /// </summary>
        private static JToken[] EntriesOf(int employeeId, DateTime week) =>
            Api.Post($"api/Issue/GetScheduleEntriesbyEmployee?EmployeeId={employeeId}&selectedWeekStart={W(week)}", null).Ok().ToArray();

        [Fact]
        public void DeviationTypesAreTheKindsOfScheduleEntry()
        {
            var types = Api.Get("api/Issue/DeviationType").Ok();
            // Names and ids are compared in the server's order, which keeps the constants above
            // tied to the stored type ids.
            Assert.Equal(new[] { "Deviation", "NewChange", "Deletion" }, types.Select(t => (string)t["Name"]));
            Assert.Equal(new[] { Deviation, NewChange, Deletion }, types.Select(t => (int)t["ScheduleDeviationTypeID"]));
        }

        [Fact]
        public void IssueCategoriesAreThoseOfTheShiftType()
        {
            var categories = Api.Get("api/Issue/Categories/2").Ok();
            // Every category returned belongs to shift type 2. Category 14 is among them and 11 is
            // not, so the answer is filtered rather than the full list.
            Assert.All(categories, c => Assert.Equal(2, (int)c["ShiftTypeId"]));
            Assert.Contains(categories, c => (int)c["IssueCategoryId"] == 14 && (string)c["DisplayName"] == "Early departure");
            Assert.DoesNotContain(categories, c => (int)c["IssueCategoryId"] == 11);
        }

        [Fact]
        public void NotificationTypesAreTheActiveOnes()
        {
            var types = Api.Get("api/Issue/NotificationType").Ok();
            // Id 9 is the default notification of Issue. Its display name is what the issue
            // history reports for issues filed without a category.
            Assert.Contains(types, t => (int)t["NotificationTypeId"] == 9 && (string)t["NotificationDisplayName"] == "Schedule change");
            Assert.All(types, t => Assert.True((bool)t["IsActive"]));
            Assert.DoesNotContain(types, t => (string)t["NotificationTypeName"] == "OK");
        }

        [Fact]
        public void IssueReasonsAreThoseLinkedToTheCategory()
        {
            // Reasons come back in id order. Reason 8, at index 2, is the sick reason that the
            // history test expects for reason 8.
            Assert.Equal(new[] { 5, 7, 8, 9, 10 }, Api.Get("api/Issue/IssueReason/14").Ok().Select(r => (int)r["IssueReasonId"]));
            Assert.Equal("sick", (string)Api.Get("api/Issue/IssueReason/14").Ok()[2]["Description"]);
            // Category 1 has no linked reasons and gives an empty list, not an error, unlike
            // category 0 in BadIdsAreNotFound.
            Assert.Empty(Api.Get("api/Issue/IssueReason/1").Ok());
        }

        [Fact]
        public void AnAddedIssueIsReadBackByIdWithItsEmployee()
        {
            // Filed open with category 14 and reason 8; the last step of the test resolves it.
            int id = Add(Issue(3, false, "added", category: 14, reason: 8), 3);
            var issue = Api.Get($"api/Issue/{id}").Ok();
            // Name, ADP file number and home department come from the employee record, not from
            // the posted body.
            Assert.Equal(new object[] { 3, "Cara Dunn", 1003, "Grounds", "added", 14, 8, false },
                new object[] { (int)issue["EmployeeId"], (string)issue["EmployeeFullName"], (int)issue["ADPFileNo"], (string)issue["EmployeeHomeDepartment"],
                    (string)issue["IssuesNotes"], (int)issue["IssueCategoryId"], (int)issue["IssueReasonId"], (bool)issue["IsResolved"] });
            // An open issue has no resolver, so ResolvedBy is JSON null rather than 0.
            Assert.Equal(JTokenType.Null, issue["ResolvedBy"].Type);
            // Adding files a new issue whatever id is sent; the one named stays as it was.
            Assert.NotEqual(id, Add(Issue(3, true, "another", id), 3));
            Assert.Equal("added", (string)Api.Get($"api/Issue/{id}").Ok()["IssuesNotes"]);
            // Save resolves the first issue; the second was already filed resolved.
            Api.Post("api/Issue/Save", Issue(3, true, "added", id)).Ok();
        }

        [Fact]
        public void SaveIssueResolvesAndReopensTheIssue()
        {
            // Filed open, so that the Save calls below can toggle IsResolved.
            int id = Add(Issue(3, false, "to resolve"), 3);
            Assert.True((bool)Api.Post("api/Issue/Save", Issue(3, true, "resolved", id)).Ok());
            var issue = Api.Get($"api/Issue/{id}").Ok();
            // Resolving stamps the body's userId as ResolvedBy and looks up that user's name.
            Assert.Equal(new object[] { "resolved", true, Admin, "System Administrator" },
                new object[] { (string)issue["IssuesNotes"], (bool)issue["IsResolved"], (int)issue["ResolvedBy"], (string)issue["ResolvedByName"] });
            // Both date fields carry the same moment of resolution.
            Assert.Equal((DateTime)issue["ResolvedDate"], (DateTime)issue["ResolvedDateDt"]);
            // Reopening must clear both the resolver and the date, as the two checks below show.
            Api.Post("api/Issue/Save", Issue(3, false, "reopened", id)).Ok();
            issue = Api.Get($"api/Issue/{id}").Ok();
            Assert.Equal(JTokenType.Null, issue["ResolvedDate"].Type);
            Assert.Equal(JTokenType.Null, issue["ResolvedBy"].Type);
            // Resolved once more before the test ends, so no open issue is left behind.
            Api.Post("api/Issue/Save", Issue(3, true, "reopened", id)).Ok();
        }

        [Fact]
        public void IssueListSummarisesTheIssuesOfTheUsersEmployeesNewestFirst()
        {
            // Notification 5 reads back in the list's NotificationType column as its display name,
            // Not scheduled.
            int id = Add(Issue(4, true, "listed", notification: 5), 4);
            var list = Api.Get($"api/Issue/GetAllIssueList/{Admin}").Ok();
            var row = list.Single(s => (int)s["PunchIssueId"] == id);
            // Age, badge and ADP number come from the employee record. Employee 4 is 15, the age
            // the minor-shift check in ScheduleProposalTests relies on.
            Assert.Equal(new object[] { 4, 1004, "B1004", "Dan Egan", 15, "Not scheduled", true },
                new object[] { (int)row["EmployeeID"], (int)row["ADPFileNo"], (string)row["BadgeId"], (string)row["FullName"], (int)row["EmployeeAge"],
                    (string)row["NotificationType"], (bool)row["IsResolved"] });
            var dates = list.Select(s => (DateTime)s["CreateDate"]).ToList();
            // The whole list must be sorted by CreateDate descending, not just this row; Add
            // depends on that order.
            Assert.Equal(dates.OrderByDescending(d => d), dates);
        }

        [Fact]
        public void IssuesForReportKeepTheDepartmentsEmployees()
        {
            int grounds = Add(Issue(3, true, "grounds"), 3), retail = Add(Issue(4, true, "retail"), 4);
            // The route values are the user and the department. Department 2 holds employee 3 but
            // not employee 4.
            var ids = Api.Get($"api/Issue/GetIssuesForReport/{Admin}/2").Ok().Select(s => (int)s["PunchIssueId"]).ToList();
            Assert.Contains(grounds, ids);
            Assert.DoesNotContain(retail, ids);
        }

        [Fact]
        public void IssueHistoryListsTheEmployeesIssuesOfTheDays()
        {
            // Two resolved issues for employee 5 today: one with category 14 and reason 8, and one
            // with only the default notification.
            Add(Issue(5, true, "history early", notification: 7, category: 14, reason: 8), 5);
            Add(Issue(5, true, "history change"), 5);
            string today = DateTime.Today.ToString("yyyy-MM-dd"), yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            // The range runs from today to today and still covers issues created during today, so
            // the end date counts as inclusive.
            var rows = Api.Get($"api/Issue/GetIssueHistory?startDate={today}&endDate={today}&EmployeeId=5").Ok();
            var early = rows.Single(r => (string)r["IssueNotes"] == "history early");
            // With a category, IssueType is the category's name and IssueReason is the reason's
            // description. ResolvedBy is the resolver's name here, not an id.
            Assert.Equal(new[] { "Eve Frost", "Frost", "Early departure", "sick", "System Administrator" },
                new[] { "EmployeeName", "EmployeeLastName", "IssueType", "IssueReason", "ResolvedBy" }.Select(k => (string)early[k]));
            // Without a category, IssueType falls back to the notification's display name.
            Assert.Equal("Schedule change", (string)rows.Single(r => (string)r["IssueNotes"] == "history change")["IssueType"]);
            // IssueCount repeats the row count of the whole answer on every row.
            Assert.All(rows, r => Assert.Equal(rows.Count(), (int)r["IssueCount"]));
            // Yesterday's range holds none of these issues. IssueNotes is coalesced to empty
            // because other rows may carry null notes.
            Assert.DoesNotContain(Api.Get($"api/Issue/GetIssueHistory?startDate={yesterday}&endDate={yesterday}&EmployeeId=5").Ok(),
                r => ((string)r["IssueNotes"] ?? "").StartsWith("history"));
        }

        [Fact]
        public void AnIssueFilesDeviationsThatStandInForTheApprovedShifts()
        {
            // Thirty weeks ahead keeps this department's week apart from the weeks of the other
            // tests.
            var s = Schedule(2, 30);
            var week = s.Week;
            // Of the four entries sent, only the moved shift and the new shift are stored. The
            // original is dropped, and the entry on day 8 lies past the week's end and is skipped.
            // The NewChange keeps no link to the entry id it carries.
            int id = Add(Issue(2, false, "desk week", week: W(week), entries: new[] {
                Entry(s.Entries[0], 2, s.Dept, week.AddHours(8), 8, Deviation),      // the first shift, moved
                Entry(s.Entries[1], 2, s.Dept, week.AddDays(1).AddHours(9), 1, 0),  // an original: not stored
                Entry(s.Entries[1], 2, s.Dept, week.AddDays(3).AddHours(9), 4, NewChange),  // a new shift, whatever its id
                Entry(0, 2, s.Dept, week.AddDays(8).AddHours(9), 4, NewChange) }), 2);     // outside the week: skipped
            var entries = EntriesOf(2, week);
            // Three rows in start order: the deviation at 08:00 in place of the first approved
            // shift, the untouched second original at 07:00, and the new shift at 09:00 on day 3.
            // The unapproved day-2 entry does not appear.
            Assert.Equal(new[] { (Deviation, 8), (0, 7), (NewChange, 9) }, entries.Select(e => ((int)e["EntryType"], ((DateTime)e["StartTime"]).Hour)));
            // The original keeps its own entry id, while deviations are numbered separately.
            Assert.Equal(s.Entries[1], (int)entries[1]["ID"]);
            // The deviation shows the name of the shift it stands in for, and the filer as its
            // last editor.
            Assert.Equal(s.Shift, (string)entries[0]["ShiftName"]);
            Assert.Equal(Admin, (int)entries[0]["LastEditedUserID"]);
            // The newest deviation id belongs to the NewChange, the later of the two deviations
            // stored.
            int last = (int)Api.Get("api/Issue/GetLastScheduleDeviationId").Ok();
            Assert.Equal(last, (int)entries[2]["ID"]);

            // The same deviation sent again with other times is updated, not added.
            Api.Post("api/Issue/Save", Issue(2, true, "desk week", id, week: W(week), entries: Entry(last, 2, s.Dept, week.AddDays(3).AddHours(10), 4, NewChange))).Ok();
            // Saving with the deviation's id and a 10:00 start moves it in place, so the hours
            // read 8, 7, 10. The newest id is unchanged, so no row was added. This Save also
            // resolves the issue.
            Assert.Equal(new[] { 8, 7, 10 }, EntriesOf(2, week).Select(e => ((DateTime)e["StartTime"]).Hour));
            Assert.Equal(last, (int)Api.Get("api/Issue/GetLastScheduleDeviationId").Ok());
        }

        [Fact]
        public void GivenEntriesAreFilteredToTheEmployeesWeek()
        {
            // The current week; the given entries need not exist in the store.
            var week = WeekOf(DateTime.Today);
            // Entry 1 matches both the employee and the week. Entry 2 belongs to another employee,
            // and entry 3 falls in the next week.
            var given = new[] { Entry(1, 1, 1, week.AddHours(7), 8, 0), Entry(2, 2, 1, week.AddHours(7), 8, 0), Entry(3, 1, 1, week.AddDays(7).AddHours(7), 8, 0) };
            var entries = Api.Post($"api/Issue/GetScheduleEntriesbyEmployee?EmployeeId=1&selectedWeekStart={W(week)}", given).Ok();
            Assert.Equal(new[] { 1 }, entries.Select(e => (int)e["ID"]));
        }

        [Fact]
        public void LoadScheduleEntriesGivesTheDepartmentsWeekWithTheDeviationsFiledInIt()
        {
            // Employee 2's schedule, in a department of its own, 32 weeks ahead.
            var s = Schedule(2, 32);
            // Employee 3 files a 3-hour NewChange on day 4 in that department, though the schedule
            // is not theirs.
            Add(Issue(3, true, "helps out", week: W(s.Week), entries: Entry(0, 3, s.Dept, s.Week.AddDays(4).AddHours(12), 3, NewChange)), 3);
            var entries = Api.Get($"api/Issue/LoadScheduleEntries?departmentId={s.Dept}&startDate={s.Week:yyyy-MM-dd}").Ok();
            // The department's week lists the two approved originals (type 0), then employee 3's
            // new shift. The unapproved day-2 entry is left out.
            Assert.Equal(new[] { (2, 0), (2, 0), (3, NewChange) }, entries.Select(e => ((int)e["EmployeeID"], (int)e["EntryType"])));
            // DepartmentName on a row joins two names with <br />. Here both are the one random
            // name the helper gives to the shift, template and department.
            Assert.Equal(s.Shift + "<br />" + s.Shift, (string)entries[0]["DepartmentName"]);
            // The following week is empty, so rows are limited to the seven days from startDate.
            Assert.Empty(Api.Get($"api/Issue/LoadScheduleEntries?departmentId={s.Dept}&startDate={s.Week.AddDays(7):yyyy-MM-dd}").Ok());
        }

        [Fact]
        public void SaveScheduleEntriesWritesTheDepartmentsShiftsAndDeviations()
        {
            // Two schedules in the same week, each in its own department: one for employee 2 and
            // one for employee 3.
            var s = Schedule(2, 34);
            var other = Schedule(3, 34);
            // A NewChange on day 5 from 09:00 to 11:00, whose id is read next.
            Add(Issue(2, true, "saved week", week: W(s.Week), entries: Entry(0, 2, s.Dept, s.Week.AddDays(5).AddHours(9), 2, NewChange)), 2);
            int deviation = (int)Api.Get("api/Issue/GetLastScheduleDeviationId").Ok();
            // Three rows are sent. The first original moves to 06:00 for 9 hours, the deviation
            // moves to 11:00, and an entry of the other department moves to 01:00.
            Assert.True((bool)Api.Post("api/Issue/SaveScheduleEntries", new { DepartmentId = s.Dept, WeekStart = s.Week, ScheduleEntries = new[] {
                Entry(s.Entries[0], 2, s.Dept, s.Week.AddHours(6), 9, 0), Entry(deviation, 2, s.Dept, s.Week.AddDays(5).AddHours(11), 2, NewChange),
                Entry(other.Entries[0], 3, other.Dept, other.Week.AddHours(1), 2, 0) } }).Ok());
            var entries = Api.Get($"api/Issue/LoadScheduleEntries?departmentId={s.Dept}&startDate={s.Week:yyyy-MM-dd}").Ok();
            // In start order, the week reads 06-15 and 11-13 for the edited rows, and 07-15 for
            // the untouched second original.
            Assert.Equal(new[] { (6, 15), (7, 15), (11, 13) }, entries.Select(e => (((DateTime)e["StartTime"]).Hour, ((DateTime)e["EndTime"]).Hour)));
            // The other department's entry was sent but still starts at 07:00, so only entries of
            // the posted DepartmentId are written.
            Assert.Equal(7, ((DateTime)EntriesOf(3, other.Week)[0]["StartTime"]).Hour);
        }

        [Fact]
        public void WeekListsRunOnPayPeriodWeeksToTheCurrentOne()
        {
            // Every week list gives its values as M/d/yyyy, so the current pay-period week is
            // compared as text.
            string current = W(WeekOf(DateTime.Today));
            var all = Api.Get("api/Issue/GetAllWeekList").Ok();
            // Exactly one entry is marked selected, and it is the current week.
            Assert.Equal(current, (string)all.Single(w => (bool)w["Selected"])["Value"]);
            var starts = all.Select(w => DateTime.ParseExact((string)w["Value"], "M/d/yyyy", CultureInfo.InvariantCulture)).ToList();
            // Zip pairs each start with the one before it, and every gap must be 7 days.
            Assert.All(starts.Skip(1).Zip(starts, (b, a) => (b - a).Days), d => Assert.Equal(7, d));
            // Text shows the start and the start plus six days, the last day of that week.
            Assert.Equal(W(starts[0]) + " - " + W(starts[0].AddDays(6)), (string)all[0]["Text"]);

            var start = DateTime.Today.AddDays(-20);
            var working = Api.Get($"api/Issue/GetWorkingWeekList?ScheduleStart={start:yyyy-MM-dd}").Ok();
            // Twenty days back lies two or three pay-period weeks before the current one. The
            // working list starts at that week and ends at the current one.
            Assert.Equal(W(WeekOf(start)), (string)working.First()["Value"]);
            Assert.Equal(current, (string)working.Last()["Value"]);
            // The three-week list from today holds the current week and the two after it.
            Assert.Equal(new[] { current, W(WeekOf(DateTime.Today).AddDays(7)), W(WeekOf(DateTime.Today).AddDays(14)) },
                Api.Get($"api/EmployeePortal/GetThreeWeekList?ScheduleStart={DateTime.Today:yyyy-MM-dd}").Ok().Select(w => (string)w["Value"]));
        }

        [Theory]
        [InlineData("api/Issue/Categories/0", HttpStatusCode.NotFound)]
        [InlineData("api/Issue/IssueReason/0", HttpStatusCode.NotFound)]
        [InlineData("api/Issue/0", HttpStatusCode.NotFound)]
        [InlineData("api/Issue/99999", HttpStatusCode.NotFound)]
        [InlineData("api/Issue/GetIssuesForReport/1/0", HttpStatusCode.NotFound)]
        [InlineData("api/Issue/GetIssueHistory?startDate=2026-01-01&endDate=2026-01-31&EmployeeId=0", HttpStatusCode.NotFound)]
        [InlineData("api/Issue/GetIssueHistory?startDate=2026-01-01&endDate=2026-01-31&EmployeeId=99999", HttpStatusCode.NotFound)]
        [InlineData("api/Issue/LoadScheduleEntries?departmentId=0&startDate=2026-01-02", HttpStatusCode.NotFound)]
        [InlineData("api/Issue/LoadScheduleEntries?departmentId=99999&startDate=2026-01-02", HttpStatusCode.NotFound)]
        public void BadIdsAreNotFound(string url, HttpStatusCode status)
        {
            // An id of 0 and an id with no row both answer 404 here.
            Api.Get(url).Is(status);
        }

        [Theory]
        [InlineData("EmployeeId=0&selectedWeekStart=1/2/2026", HttpStatusCode.NotFound, "EmployeeId should not")]
        [InlineData("EmployeeId=1&selectedWeekStart=2026-01-02", HttpStatusCode.InternalServerError, "Working Week is inappropriate")]
        [InlineData("EmployeeId=1&selectedWeekStart=", HttpStatusCode.InternalServerError, "Select a Working Week")]
        public void ScheduleEntriesNeedAnEmployeeAndAWeek(string query, HttpStatusCode status, string message)
        {
            // The week must be M/d/yyyy: a dashed or empty week is refused with 500 and a message,
            // while a zero employee gives 404.
            Assert.Contains(message, Api.Post("api/Issue/GetScheduleEntriesbyEmployee?" + query, null).Is(status).Text);
        }

        [Theory]
        [InlineData(@"{""userId"":1}", HttpStatusCode.BadRequest, "PunchIssue should not be null")]
        [InlineData(@"{""punchIssue"":{""EmployeeId"":0,""NotificationTypeId"":9,""ShiftTypeId"":1},""userId"":1}", HttpStatusCode.NotFound, "No such employeeId")]
        [InlineData(@"{""punchIssue"":{""EmployeeId"":1,""NotificationTypeId"":9,""ShiftTypeId"":1},""userId"":0}", HttpStatusCode.NotFound, "UserId should not")]
        [InlineData(@"{""punchIssue"":{""PunchIssueId"":99999,""EmployeeId"":1,""NotificationTypeId"":9,""ShiftTypeId"":1},""userId"":1}", HttpStatusCode.NotFound, "No such issue")]
        [InlineData(@"{""punchIssue"":{""EmployeeId"":1,""NotificationTypeId"":9,""ShiftTypeId"":1},""userId"":1,""weekStart"":""2026-01-02"",
            ""scheduleEntries"":[{""EmployeeID"":1,""DepartmentID"":1,""StartTime"":""2026-01-02T07:00:00"",""EndTime"":""2026-01-02T09:00:00"",""EntryType"":2}]}",
            HttpStatusCode.InternalServerError, "Working Week is inappropriate")]
        [InlineData(@"{""punchIssue"":{""EmployeeId"":1,""NotificationTypeId"":9,""ShiftTypeId"":1},""userId"":1,""weekStart"":""1/2/2026"",
            ""scheduleEntries"":[{""EmployeeID"":1,""DepartmentID"":0,""StartTime"":""2026-01-02T07:00:00"",""EndTime"":""2026-01-02T09:00:00"",""EntryType"":2}]}",
            HttpStatusCode.NotFound, "DepartmentId should not")]
        public void IssuesThatCannotBeFiledAreRefusedAndNotStored(string body, HttpStatusCode status, string message)
        {
            // Comparing the count before and after shows that a refused body leaves no partial
            // issue behind.
            int before = Api.Get($"api/Issue/GetAllIssueList/{Admin}").Ok().Count();
            // JToken.Parse sends the raw body, so missing and zero fields reach the server as
            // written.
            Assert.Contains(message, Api.Post("api/Issue/Save", JToken.Parse(body)).Is(status).Text);
            Assert.Equal(before, Api.Get($"api/Issue/GetAllIssueList/{Admin}").Ok().Count());
        }
    }
}
