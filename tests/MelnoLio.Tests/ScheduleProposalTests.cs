/*
 * Drives schedule proposal and approval over HTTP on one template built once for department 2 with
 * three shifts, and inserts a few extra rows straight through HRMSEntities. The lazy ids give the
 * template id and the AM, MID and PM shift ids. Slot builds entries on those shifts' hours; Assign
 * posts them as unapproved proposals, and ApproveDirectly stores them approved. Entries and Is
 * read a week back, Decision shapes approve and reject bodies, and Mailed checks the email queue
 * for this run's template name.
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
    /// Proposing, approving and duplicating schedules (api/scheduleproposal, api/approveproposal) on a
    /// template of the Grounds department made here, with AM, MID and PM shifts of its own timings.
    /// Each test takes its own weeks in 2047, because duplicating copies every entry of a week.
    /// </summary>
    public class ScheduleProposalTests
    {
        /// <summary>
        /// The template is filed under department 2, and the queue, approval and mail checks use it
        /// too. Its name shows as Grounds in messages.
        /// </summary>
        private const int Department = 2;
        /// <summary>
        /// Lazy builds the template on the first use of T, AM, MID or PM and shares it with every
        /// test of the class. Index 0 is the template id, and indexes 1 to 3 are the shift ids in
        /// DisplayOrder.
        /// </summary>
        private static readonly Lazy<int[]> ids = new Lazy<int[]>(CreateTemplate);
        private static int T => ids.Value[0];
        private static int AM => ids.Value[1];
        private static int MID => ids.Value[2];
        private static int PM => ids.Value[3];
        /// <summary>
        /// A full Guid makes the names unique per run, so the log, history and mail checks match
        /// only this run's rows.
        /// </summary>
        private static readonly string name = "Proposal " + Guid.NewGuid().ToString("N");

        private static int[] CreateTemplate()
        {
            using (var db = new HRMSEntities())
            {
                // The template spans the whole year that the Week helper works in.
                var template = new ScheduleTemplate { TemplateName = name, DepartmentId = Department, StartDate = new DateTime(2047, 1, 1), EndDate = new DateTime(2047, 12, 31), IsActive = true };
                // spec is both the shift specification and the display order. Timings start at 3 +
                // 4 * spec and end eight hours later, so spec 1 runs 07:00-15:00, spec 2 runs
                // 11:00-19:00 and spec 3 runs 15:00-23:00.
                foreach (var spec in new[] { 1, 2, 3 })
                    template.Shifts.Add(new Shift
                    {
                        ShiftName = name + " " + spec, DisplayOrder = spec, ChildAssociationCount = 0, IsActive = true, DaysOfWeek = "Mon,Tue,Wed,Thu,Fri,Sat,Sun",
                        ShiftTiming = new ShiftTiming { ShiftSpecificationId = spec, StartTime = TimeSpan.FromHours(3 + 4 * spec), EndTime = TimeSpan.FromHours(11 + 4 * spec), IsActive = true }
                    });
                // Adding the template also saves its shifts and their timings through the
                // navigation collection.
                db.ScheduleTemplates.Add(template);
                db.SaveChanges();
                // Sorting by DisplayOrder puts specs 1, 2 and 3 at indexes 1, 2 and 3, behind the
                // AM, MID and PM properties. The ids exist only after SaveChanges.
                return new[] { template.TemplateId }.Concat(template.Shifts.OrderBy(s => s.DisplayOrder).Select(s => s.ShiftId)).ToArray();
            }
        }

        /// <summary>The n-th Friday week start from 1/4/2047.</summary>
        private static DateTime Week(int n) => new DateTime(2047, 1, 4).AddDays(7 * n);

        /// <summary>
        /// The M/d/yyyy form the endpoints take; dashed, dotted and year-first forms are refused in
        /// the tests at the end.
        /// </summary>
        private static string W(DateTime week) => week.ToString("M/d/yyyy", CultureInfo.InvariantCulture);

        /// <summary>Entries of the shift on the day, one per employee (0 for none), on the shift's times.</summary>
        private static object[] Slot(int shift, DateTime day, params int[] employees)
        {
            // Start hours must match the timings built in CreateTemplate: AM at 7, MID at 11 and
            // PM at 15, each eight hours long.
            var start = day.AddHours(shift == AM ? 7 : shift == MID ? 11 : 15);
            // The cast to object lets the anonymous entries form an object array for posting; each
            // carries user 1.
            return employees.Select(e => (object)new { ShiftID = shift, UserID = 1, EmployeeID = e, StartDate = start, EndDate = start.AddHours(8) }).ToArray();
        }

        private static void Assign(int shift, DateTime day, params int[] employees) =>
            Assert.True((bool)Api.Post("api/scheduleproposal/assignEmployees", Slot(shift, day, employees)).Ok());

        /// <summary>
        /// With approved false, the read also returns the week's approved entries.
        /// DuplicatingAWeekReplacesTheTargetWithUnapprovedCopies compares against three rows there,
        /// two of them approved.
        /// </summary>
        private static JArray Entries(DateTime week, bool approved) =>
            (JArray)Api.Get($"api/scheduleproposal/templatewise?templateId={T}&selectedWeekStart={W(week)}&isApproved={approved}").Ok();

        /// <summary>
        /// what names a boolean endpoint, either IsScheduleProposed or IsScheduleApproved.
        /// </summary>
        private static bool Is(string what, DateTime week) =>
            (bool)Api.Get($"api/scheduleproposal/{what}?selectedWeekStart={W(week)}&departmentId={Department}&templateId={T}").Ok();

        /// <summary>
        /// The approver is user 1, and the week, template and department identify the queued
        /// proposal.
        /// </summary>
        private static object Decision(DateTime week, string comments) =>
            new { ApproverUserID = 1, Comments = comments, ProposedWeekStart = week, TemplateID = T, DepartmentId = Department };

        private static bool Mailed(string subject)
        {
            // Matches a queued mail by its subject and by the run's unique template name in its
            // body, so mails from other runs do not count.
            using (var db = new HRMSEntities())
                return db.EmailQueues.Any(m => m.Subject == subject && m.Body.Contains(name));
        }

        private static void ApproveDirectly(DateTime week, object[] entries) =>
            Assert.True((bool)Api.Post($"api/scheduleproposal/ApproveScheduleDirectly?selectedWeekStart={W(week)}&templateId={T}&departmentId={Department}", entries).Ok());

        [Fact]
        public void AssigningReplacesTheSlotWithUnapprovedEntriesAndLogsIt()
        {
            var day = Week(0).AddDays(1);
            // The second assignment to the same slot replaces the first: employees 1 and 2 go, 5
            // comes, and 0 adds no entry.
            Assign(AM, day, 1, 2);
            Assign(AM, day, 5, 0);
            var entries = Entries(Week(0), false);
            Assert.Equal(new[] { 5 }, entries.Select(e => (int)e["EmployeeID"]));
            Assert.False((bool)entries[0]["IsApproved"]);
            // Assigned entries are unapproved, so the approved read is empty.
            Assert.Empty(Entries(Week(0), true));
            // The log describes each removal and addition with the shift name, its timing in
            // 12-hour form and the day as M/d/yyyy.
            var log = Api.Get($"api/scheduleproposal/GetScheduleLog/{T}").Ok().Select(l => (string)l["Description"]).ToList();
            Assert.Contains($"Deleted Ana Berg from {name} 1 [07:00 AM - 03:00 PM] for {W(day)}.", log);
            Assert.Contains($"Assigned Eve Frost to {name} 1 [07:00 AM - 03:00 PM] for {W(day)}.", log);
        }

        [Fact]
        public void RemovingAnEntryKeepsItsLog()
        {
            Assign(PM, Week(1), 1, 2);
            var first = Entries(Week(1), false).First();
            // Removal needs only the entry id.
            Assert.True((bool)Api.Post("api/scheduleproposal/RemoveEmployeeScheduled", new[] { new { ProposedScheduleEntryID = (int)first["ProposedScheduleEntryID"] } }).Ok());
            Assert.Single(Entries(Week(1), false));
            // The assignment's log row survives the removal, with its entry link set to null.
            Assert.Contains(Api.Get($"api/scheduleproposal/GetScheduleLog/{T}").Ok(),
                l => l["ProposedScheduleEntryID"].Type == JTokenType.Null && ((string)l["Description"]).StartsWith("Assigned") && ((string)l["Description"]).EndsWith(W(Week(1)) + "."));
        }

        [Fact]
        public void VerifyingReportsOverlapsMaxHoursAndShiftsTheLaborRulesForbid()
        {
            // Employee 3 gets AM on four days (32 hours), and employee 1 gets AM on the first day.
            var day = Week(2);
            Assign(AM, day, 1, 3);
            for (int i = 1; i < 4; i++)
                Assign(AM, day.AddDays(i), 3);
            // An entry on a template without dates counts no hours.
            using (var db = new HRMSEntities())
            {
                db.ProposedScheduleEntries.Add(new ProposedScheduleEntry { UserID = 1, EmployeeID = 3, StartDate = day.AddDays(5).AddHours(7), EndDate = day.AddDays(5).AddHours(15), CreateDate = DateTime.Now,
                    Shift = new Shift { ShiftName = name + " undated", ShiftTimingId = 1, DisplayOrder = 1, IsActive = true,
                        ScheduleTemplate = new ScheduleTemplate { TemplateName = name + " undated", DepartmentId = Department, IsActive = true } } });
                db.SaveChanges();
            }
            // MID on the first day runs 11:00-19:00 and overlaps employee 1's AM, 07:00-15:00. For
            // employee 3, the four AM shifts plus this MID make 40 hours, which is reported as 4
            // over the limit.
            var found = Api.Post("api/scheduleproposal/VerifyScheduleForEmployees", Slot(MID, day, 1, 3, 0)).Ok().Select(h => (string)h["Description"]).ToList();
            // The overlap message names the clashing entry as department/template/shift, with its
            // timing.
            Assert.Contains(found, d => d.StartsWith("Overlapping schedules found, Ana Berg") && d.Contains($"(Grounds/{name}/{name} 1 [07:00 AM - 03:00 PM])"));
            Assert.Contains($"Employee - Cara Dunn has exceeded his or her administratively set max hours week limit by 4 for week {W(day)} - {W(day.AddDays(6))}.", found);
            // Dan Egan is 15: the younger minors' rule allows AM and MID shifts, not PM.
            var minor = Api.Post("api/scheduleproposal/VerifyScheduleForEmployees", Slot(PM, day, 4)).Ok().Select(h => (string)h["Description"]).ToList();
            // PM is refused for the minor, and the message names the shift specification.
            Assert.Contains(minor, d => d.StartsWith("Employee - Dan Egan is not allowed to work in the Shift") && d.EndsWith("with Shift Specification PM."));
            // MID is allowed for the same employee, so no such message comes back.
            Assert.DoesNotContain(Api.Post("api/scheduleproposal/VerifyScheduleForEmployees", Slot(MID, day, 4)).Ok(), h => ((string)h["Description"]).Contains("not allowed"));
        }

        [Fact]
        public void AnEmployeesScheduleIsReadBetweenTwoDaysInclusive()
        {
            // Employee 2 has AM on day 0, and PM from 15:00 on day 5.
            Assign(AM, Week(3), 2);
            Assign(PM, Week(3).AddDays(5), 2);
            string Url(int days) => $"api/scheduleproposal/GetEmployeeScheduled?employeeid=2&startDate={W(Week(3))}&endDate={W(Week(3).AddDays(days))}";
            // An end date of day 4 finds one entry and day 5 finds both, so the end day counts
            // whole, even for an entry starting at 15:00.
            Assert.Single(Api.Get(Url(4)).Ok());
            Assert.Equal(2, Api.Get(Url(5)).Ok().Count());
        }

        [Fact]
        public void ShiftsWithoutAnEntryInTheWeekNeedStaff()
        {
            // Only AM has an entry, on the week's last day, so MID and PM are reported. They are
            // sorted because the answer's order is not relied on.
            Assign(AM, Week(4).AddDays(6), 1);
            var found = Api.Get($"api/scheduleproposal/CheckForEmptyShifts?selectedWeekStart={W(Week(4))}&templateId={T}").Ok().Select(h => (string)h["Description"]);
            Assert.Equal(new[] { $"Shift {name} 2 needs staff.", $"Shift {name} 3 needs staff." }, found.OrderBy(d => d));
        }

        [Fact]
        public void DuplicatingAWeekReplacesTheTargetWithUnapprovedCopies()
        {
            // Week 5 holds two approved AM entries and one unapproved PM entry.
            ApproveDirectly(Week(5), Slot(AM, Week(5), 1, 2));
            Assign(PM, Week(5).AddDays(2), 5);
            // Duplicating into week 7 twice: the second run replaces the first run's copies rather
            // than adding to them.
            for (int i = 0; i < 2; i++)
                Assert.True((bool)Api.Post("api/scheduleproposal/duplicate", new { duplicateWeekStart = W(Week(7)), approvedWeekStart = W(Week(5)), userID = 1 }).Ok());
            var copies = Entries(Week(7), false);
            // Three copies, not six, and all unapproved even when the source was approved.
            Assert.Equal(3, copies.Count);
            Assert.All(copies, c => Assert.False((bool)c["IsApproved"]));
            // Each copy starts 14 days after its source, two weeks later.
            Assert.Equal(Entries(Week(5), false).Select(e => ((DateTime)e["StartDate"]).AddDays(14)).OrderBy(d => d), copies.Select(c => (DateTime)c["StartDate"]).OrderBy(d => d));
        }

        [Fact]
        public void SubmittingQueuesTheWeekAndMailsTheSchedulers()
        {
            Assign(AM, Week(8), 1);
            var queue = new { WeekStart = Week(8), TemplateId = T, DepartmentId = Department, CreatedBy = 1 };
            // Submitting the same week twice succeeds both times.
            Assert.True((bool)Api.Post("api/scheduleproposal/submitSchedule", queue).Ok());
            Assert.True((bool)Api.Post("api/scheduleproposal/submitSchedule", queue).Ok());
            // The week is still queued only once.
            Assert.Single(Api.Get($"api/approveproposal/workingweeks?departmentId={Department}").Ok(), w => (string)w["ProposedWorkingWeek"] == W(Week(8)));
            Assert.True(Is("IsScheduleProposed", Week(8)));
            Assert.False(Is("IsScheduleApproved", Week(8)));
            Assert.True(Mailed("Schedule proposed: Grounds"));
        }

        [Fact]
        public void ApprovingApprovesTheWeeksEntriesAndTakesItFromTheQueue()
        {
            // Week 11's entry lies outside the approved week and must stay unapproved.
            Assign(AM, Week(10), 1, 2);
            Assign(AM, Week(11), 5);
            Api.Post("api/scheduleproposal/submitSchedule", new { WeekStart = Week(10), TemplateId = T, DepartmentId = Department, CreatedBy = 1 }).Ok();
            // Approval needs the queued row from the submit above.
            Assert.True((bool)Api.Post("api/scheduleproposal/ApproveSchedule", Decision(Week(10), "fine")).Ok());
            Assert.Equal(2, Entries(Week(10), true).Count);
            Assert.Empty(Entries(Week(11), true));
            Assert.True(Is("IsScheduleApproved", Week(10)));
            Assert.False(Is("IsScheduleProposed", Week(10)));
            Assert.DoesNotContain(Api.Get($"api/approveproposal/workingweeks?departmentId={Department}").Ok(), w => (string)w["ProposedWorkingWeek"] == W(Week(10)));
            Assert.Contains(Api.Get($"api/scheduleproposal/approved/{T}").Ok(), a => (DateTime)a["ProposedWeekStart"] == Week(10) && (string)a["Comments"] == "fine");
            Assert.True(Mailed("Schedule approved: Grounds"));
            // Approving removed the queue row, so a second approval finds none and answers 404.
            Api.Post("api/scheduleproposal/ApproveSchedule", Decision(Week(10), "again")).Is(HttpStatusCode.NotFound);
        }

        [Fact]
        public void RejectingLeavesTheEntriesUnapprovedAndTakesTheWeekFromTheQueue()
        {
            Assign(MID, Week(13), 2);
            Api.Post("api/scheduleproposal/submitSchedule", new { WeekStart = Week(13), TemplateId = T, DepartmentId = Department, CreatedBy = 1 }).Ok();
            // Null comments are accepted.
            Assert.True((bool)Api.Post("api/scheduleproposal/RejectSchedule", Decision(Week(13), null)).Ok());
            // Rejection leaves the entry in place and drops the week from the queue, so the week
            // is neither proposed nor approved.
            Assert.Single(Entries(Week(13), false));
            Assert.Empty(Entries(Week(13), true));
            Assert.False(Is("IsScheduleApproved", Week(13)));
            Assert.False(Is("IsScheduleProposed", Week(13)));
            Assert.True(Mailed("Schedule rejected: Grounds"));
        }

        [Fact]
        public void ApprovingDirectlyStoresApprovedEntriesAndTheApproval()
        {
            // No submit is needed; the approval row is stored with the fixed comment checked
            // below.
            ApproveDirectly(Week(15), Slot(PM, Week(15).AddDays(3), 1, 5));
            Assert.Equal(2, Entries(Week(15), true).Count);
            Assert.True(Is("IsScheduleApproved", Week(15)));
            Assert.Contains(Api.Get($"api/scheduleproposal/approved/{T}").Ok(), a => (DateTime)a["ProposedWeekStart"] == Week(15) && (string)a["Comments"] == "Directly Approved from Manage Schedule");
        }

        [Fact]
        public void DuplicatingAnApprovedWeekCopiesItApproved()
        {
            // The source is week 17, with an approved AM entry on day 1 for employee 2.
            ApproveDirectly(Week(17), Slot(AM, Week(17).AddDays(1), 2));
            // An approved entry of another template, in department 1, within the target week;
            // duplicating must leave it alone.
            var other = new ProposedScheduleEntry
            {
                UserID = 1, EmployeeID = 3, StartDate = Week(19).AddDays(2).AddHours(7), EndDate = Week(19).AddDays(2).AddHours(15), IsApproved = true, CreateDate = DateTime.Now,
                Shift = new Shift
                {
                    ShiftName = name + " other", DisplayOrder = 1, ChildAssociationCount = 0, IsActive = true, DaysOfWeek = "Mon",
                    ShiftTiming = new ShiftTiming { ShiftSpecificationId = 1, StartTime = TimeSpan.FromHours(7), EndTime = TimeSpan.FromHours(15), IsActive = true },
                    ScheduleTemplate = new ScheduleTemplate { TemplateName = name + " other", DepartmentId = 1, StartDate = new DateTime(2047, 1, 1), EndDate = new DateTime(2047, 12, 31), IsActive = true }
                }
            };
            using (var db = new HRMSEntities())
            {
                // Saving fills in its id, which Find uses below.
                db.ProposedScheduleEntries.Add(other);
                db.SaveChanges();
            }
            // selectedWeekStart is the target, week 19, and selectedDuplicateWeekStart is the
            // source, week 17, as the copy's date shows.
            Assert.True((bool)Api.Get($"api/scheduleproposal/DuplicateApprovedSchedule?selectedWeekStart={W(Week(19))}&selectedDuplicateWeekStart={W(Week(17))}&templateId={T}&departmentId={Department}&userID=1").Ok());
            var copy = Entries(Week(19), true).Single();
            // The copy keeps its weekday and hour: day 1 at 07:00 of the target week.
            Assert.Equal(Week(19).AddDays(1).AddHours(7), (DateTime)copy["StartDate"]);
            Assert.True(Is("IsScheduleApproved", Week(19)));
            // A fresh context reads the store, so Find sees the row only if it was not deleted.
            using (var db = new HRMSEntities())
                Assert.NotNull(db.ProposedScheduleEntries.Find(other.ProposedScheduleEntryID));
        }

        [Fact]
        public void ClearingRemovesTheApprovedEntriesAndTheApproval()
        {
            // Week 21 has an approved entry for employee 1 and an unapproved one for employee 5.
            ApproveDirectly(Week(21), Slot(AM, Week(21), 1));
            Assign(PM, Week(21).AddDays(1), 5);
            Assert.True((bool)Api.Get($"api/scheduleproposal/ClearSchedule?selectedWeekStart={W(Week(21))}&templateId={T}&departmentId={Department}&userID=1").Ok());
            // Clearing removes only the approved entry, and the unapproved proposal stays.
            Assert.Equal(new[] { 5 }, Entries(Week(21), false).Select(e => (int)e["EmployeeID"]));
            Assert.False(Is("IsScheduleApproved", Week(21)));
        }

        [Fact]
        public void SavedHistoryShowsForTheTemplateAndAsLaborViolations()
        {
            // Guid-based descriptions keep these rows apart from those of earlier runs.
            string mine = "Proposal history " + Guid.NewGuid(), loose = "Proposal no shift " + Guid.NewGuid();
            // One row carries the AM shift and one carries ShiftId 0.
            Assert.True((bool)Api.Post("api/scheduleproposal/SaveScheduleHistory", new[] {
                new { ShiftId = AM, UserId = 1, EmployeeId = 3, WeekStart = Week(2), Description = mine },
                new { ShiftId = 0, UserId = 1, EmployeeId = 4, WeekStart = Week(2), Description = loose } }).Ok());
            var history = Api.Get($"api/scheduleproposal/GetScheduleHistory/{T}").Ok();
            Assert.Contains(history, h => (string)h["Description"] == mine && (string)h["UserName"] == "System Administrator");
            // The shiftless row is not tied to the template, so the template's history leaves it
            // out.
            Assert.DoesNotContain(history, h => (string)h["Description"] == loose);
            // The labor violation list for user 1 holds both rows, with or without a shift.
            var violations = Api.Get("api/scheduleproposal/GetLaborViolationList/1").Ok().Select(h => (string)h["Description"]).ToList();
            Assert.Contains(mine, violations);
            Assert.Contains(loose, violations);
        }

        [Fact]
        public void SavedLogShowsForTheTemplate()
        {
            string text = "Proposal log " + Guid.NewGuid();
            Assert.True((bool)Api.Post("api/scheduleproposal/SaveScheduleLog", new[] { new { UserId = 1, ShiftId = MID, Description = text } }).Ok());
            // The saved log row appears under the template of its shift, MID.
            Assert.Contains(Api.Get($"api/scheduleproposal/GetScheduleLog/{T}").Ok(), l => (string)l["Description"] == text && (int)l["ShiftId"] == MID);
        }

        [Theory]
        [InlineData("api/scheduleproposal/templatewise?templateId={T}&selectedWeekStart=2047-01-04&isApproved=false", 500, "Working Week is inappropriate")]
        [InlineData("api/scheduleproposal/templatewise?templateId=999999&selectedWeekStart=1/4/2047&isApproved=false", 404, "No such template exist in a system")]
        [InlineData("api/scheduleproposal/approved/999999", 404, "No such template exist in a system")]
        [InlineData("api/scheduleproposal/approved/0", 404, "TemplateId should not be less than equal to 0.")]
        [InlineData("api/approveproposal/workingweeks?departmentId=999999", 400, "No such department found")]
        [InlineData("api/scheduleproposal/IsScheduleApproved?selectedWeekStart=4.1.2047&departmentId=2&templateId={T}", 500, "Working Week is inappropriate")]
        [InlineData("api/scheduleproposal/IsScheduleProposed?selectedWeekStart=1/4/2047&departmentId=0&templateId={T}", 500, "Invalid Department Id")]
        [InlineData("api/scheduleproposal/CheckForEmptyShifts?selectedWeekStart=1/4/2047&templateId=0", 404, "Template Id should not be less than equal to 0.")]
        [InlineData("api/scheduleproposal/ClearSchedule?selectedWeekStart=1/4/2047&templateId={T}&departmentId=2&userID=0", 500, "Invalid User Id")]
        [InlineData("api/scheduleproposal/DuplicateApprovedSchedule?selectedWeekStart=1/4/2047&selectedDuplicateWeekStart=2047/01/11&templateId={T}&departmentId=2&userID=1", 500, "Duplicate Week is inappropriate")]
        [InlineData("api/scheduleproposal/GetLaborViolationList/0", 500, "Invalid User Id")]
        public void BadReadsAreRefused(string url, int status, string message)
        {
            // {T} in the inline data is replaced with the template id, which is known only at run
            // time.
            var answer = Api.Get(url.Replace("{T}", T.ToString())).Is((HttpStatusCode)status);
            Assert.Contains(message, answer.Text);
        }

        [Theory]
        [InlineData("assignEmployees", "[{ShiftID:0,UserID:1,EmployeeID:1,StartDate:'2047-01-05T07:00',EndDate:'2047-01-05T15:00'}]", 400, "'Shift ID' must not be empty.")]
        [InlineData("assignEmployees", "[{ShiftID:1,UserID:1,EmployeeID:1,StartDate:'2047-01-05T16:00',EndDate:'2047-01-05T15:00'}]", 400, "'Start Date' must be less than or equal to")]
        [InlineData("assignEmployees", "[]", 500, "Invalid Schedule details")]
        [InlineData("submitSchedule", "{WeekStart:'2047-01-04',TemplateId:0,DepartmentId:2,CreatedBy:1}", 400, "'Template Id' must not be empty.")]
        [InlineData("ApproveSchedule", "{ApproverUserID:1,ProposedWeekStart:'2047-12-27',TemplateID:1,DepartmentId:1}", 404, "ApprovalQueueId should not be less than equal to 0.")]
        [InlineData("RejectSchedule", "{ApproverUserID:1,ProposedWeekStart:'2047-12-27',TemplateID:1,DepartmentId:1}", 404, "ApprovalQueueId should not be less than equal to 0.")]
        [InlineData("duplicate", "{duplicateWeekStart:'1/4/2047',approvedWeekStart:'2047-01-11',userID:1}", 500, "Duplicate Week is inappropriate")]
        [InlineData("duplicate", "{duplicateWeekStart:'1/4/2047',approvedWeekStart:'1/11/2047',userID:0}", 500, "Invalid User Id")]
        [InlineData("ApproveScheduleDirectly?selectedWeekStart=2047-01-04&templateId=1&departmentId=1", "[{ShiftID:1,UserID:1,EmployeeID:1}]", 500, "Working Week is inappropriate")]
        [InlineData("SaveScheduleHistory", "[]", 400, "ScheduleHistory should not be null.")]
        [InlineData("SaveScheduleLog", "[]", 400, "ScheduleLog should not be null.")]
        public void BadWritesAreRefused(string action, string body, int status, string message)
        {
            // JToken.Parse accepts the loose JSON of the inline data, with unquoted names and
            // single quotes, and the token is posted as it is.
            var answer = Api.Post("api/scheduleproposal/" + action, JToken.Parse(body)).Is((HttpStatusCode)status);
            // Status codes differ by check: an empty assignment list is a 500, but an empty
            // history or log list is a 400.
            Assert.Contains(message, answer.Text);
        }
    }
}
