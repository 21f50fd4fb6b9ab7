/*
 * Drives the shift, shift-timing and schedule-template HTTP routes end to end. Most tests build
 * their own department, template and shifts through the small helpers, then read them back through
 * other routes and check ids, display orders, names and dates. Every year in the assertions is
 * relative to the current year Y, so the data spans Y-3 to Y+1 without fixed dates. A few checks
 * rely on existing rows: shift specifications 1 and 4, and shift timings 1 and 2.
 */
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// Shifts, shift timings and schedule templates (ShiftController actions 1-14, ScheduleTemplateController).
    /// </summary>
    public class ShiftAndTemplateTests
    {
        /// <summary>
        /// Read once when the class is first used, so all year arithmetic in one run uses the same
        /// value.
        /// </summary>
        private static readonly int Y = DateTime.Now.Year;

        /// <summary>
        /// The name ends in eight hex characters of a new Guid, so each call sends a distinct
        /// department name; the new DepartmentId is read from the answer.
        /// </summary>
        private static int Dept() =>
            (int)Api.Post("api/Department", new { DepartmentName = "Sched " + Guid.NewGuid().ToString("N").Substring(0, 8), ADPCode = "S1", IsActive = true, Directors = new object[0] }).Ok()["DepartmentId"];

        /// <summary>
        /// Creates an active template over start..end and returns its id, read under the key
        /// "Templateid" with that exact spelling, which every template read in this file uses.
        /// </summary>
        private static int Template(int dept, DateTime start, DateTime end, string name = "Plan") =>
            (int)Api.Post("api/ScheduleTemplate", new { TemplateName = name, DepartmentId = dept, StartDate = start, EndDate = end, IsActive = true }).Ok()["Templateid"];

        /// <summary>
        /// Covers the whole current year, Jan 1 to Dec 31 of Y.
        /// </summary>
        private static int Template(int dept) => Template(dept, new DateTime(Y, 1, 1), new DateTime(Y, 12, 31));

        /// <summary>
        /// Days are fixed to "Mon,Tue" and the timing defaults to 1, so callers vary only the name,
        /// the template and sometimes the timing.
        /// </summary>
        private static int Shift(int template, string name, int timing = 1) =>
            (int)Api.Post("api/Shift", new { ShiftName = name, TemplateId = template, DaysOfWeek = "Mon,Tue", ShiftTimingId = timing, Rating = "1" }).Ok()["ShiftId"];

        /// <summary>
        /// Sorted by DisplayOrder on the client, so order assertions hold whatever order the route
        /// returns rows in.
        /// </summary>
        private static JToken[] Shifts(int template) => Api.Get($"api/Shift/GetShiftsByTemplateId/{template}").Ok().OrderBy(s => (int)s["DisplayOrder"]).ToArray();

        /// <summary>
        /// Projects one integer field from each element in list order, e.g. Ids(list, "ShiftId");
        /// callers wrap JToken[] in a JArray to pass it here.
        /// </summary>
        private static int[] Ids(JToken list, string key) => list.Select(x => (int)x[key]).ToArray();

        [Fact]
        public void AddShiftGoesAfterTheTemplatesShiftsAndCanCreateItsTiming()
        {
            int t = Template(Dept()), a = Shift(t, "Open");
            // ShiftTimingId -1 together with a specification, start and end time asks for a new
            // timing to be created with this shift; the assertion on the line below the listing
            // checks that it exists.
            int b = (int)Api.Post("api/Shift", new { ShiftName = "Early", TemplateId = t, DaysOfWeek = "Sat", ShiftTimingId = -1, ShiftSpecificationId = 1,
                StartTime = "05:15:00", EndTime = "13:15:00", Rating = "1", CreatedBy = 1 }).Ok()["ShiftId"];
            var shifts = Shifts(t);
            Assert.Equal(new[] { a, b }, Ids(new JArray(shifts), "ShiftId"));
            // A new shift takes the next DisplayOrder after the template's existing shifts: a gets
            // 1, b gets 2.
            Assert.Equal(new[] { 1, 2 }, Ids(new JArray(shifts), "DisplayOrder"));
            // The new timing is found among specification 1's timings by the id that shift b now
            // carries, which proves it was created under that specification with the sent start
            // time.
            var timing = Api.Get("api/Shift/GetShiftTimingsByShiftSpecification/1").Ok().Single(x => (int)x["ShiftTimingId"] == (int)shifts[1]["ShiftTimingId"]);
            Assert.Equal("05:15:00", (string)timing["StartTime"]);
            Assert.Equal("Open", (string)Api.Get($"api/Shift/{a}").Ok()["ShiftName"]);
        }

        [Fact]
        public void UpdateShiftSealsTheOldRowAndTheNewOneIsListed()
        {
            int t = Template(Dept()), a = Shift(t, "Gate");
            // The Put answers with a different ShiftId: the update writes a new row, and the old
            // id then reads as 404 and drops out of the full list.
            int n = (int)Api.Put($"api/Shift/{a}", new { ShiftName = "Gate 2", TemplateId = t, DaysOfWeek = "Sun", ShiftTimingId = 2, Rating = "1", DisplayOrder = 1 }).Ok()["ShiftId"];
            Assert.NotEqual(a, n);
            Api.Get($"api/Shift/{a}").Is(HttpStatusCode.NotFound);
            Assert.Equal("Gate 2", (string)Api.Get($"api/Shift/{n}").Ok()["ShiftName"]);
            var all = Ids(Api.Get("api/Shift").Ok(), "ShiftId");
            Assert.Contains(n, all);
            Assert.DoesNotContain(a, all);
            int c = Shift(t, "Later");
            // A shift added after the update lands behind the replacement, at DisplayOrder 2,
            // because the replacement kept DisplayOrder 1 from the body.
            Assert.Equal(new[] { n, c }, Ids(new JArray(Shifts(t)), "ShiftId"));
            Assert.Equal(2, (int)Shifts(t)[1]["DisplayOrder"]);
        }

        [Fact]
        public void ShiftsByTemplateAndYearFollowTheTemplatesStartAndEndYears()
        {
            // The template runs from Dec 1 of Y-1 to Jan 31 of Y, so it matches year Y-1 by its
            // start and year Y by its end, but not Y+1.
            int t = Template(Dept(), new DateTime(Y - 1, 12, 1), new DateTime(Y, 1, 31)), a = Shift(t, "Winter");
            Assert.Equal(new[] { a }, Ids(Api.Get($"api/Shift/TemplateAndYear?templateId={t}&year={Y - 1}").Ok(), "ShiftId"));
            Assert.Equal(new[] { a }, Ids(Api.Get($"api/Shift/TemplateAndYear?templateId={t}&year={Y}").Ok(), "ShiftId"));
            Assert.Empty(Api.Get($"api/Shift/TemplateAndYear?templateId={t}&year={Y + 1}").Ok());
        }

        /// <summary>
        /// Both body forms are accepted: "id:order" pairs, or a bare id list where position gives
        /// the order. With a=10 and b=11, "{1}:1,{0}:2" becomes "11:1,10:2" and "{1},{0}" becomes
        /// "11,10"; either way b comes first.
        /// </summary>
        [Theory]
        [InlineData("{1}:1,{0}:2")]
        [InlineData("{1},{0}")]
        public void ReorderSetsTheDisplayOrderOfTheListedShifts(string format)
        {
            int t = Template(Dept()), a = Shift(t, "First"), b = Shift(t, "Second");
            Assert.True((bool)Api.Post("api/Shift/Reorder", string.Format(format, a, b)).Ok());
            Assert.Equal(new[] { b, a }, Ids(new JArray(Shifts(t)), "ShiftId"));
        }

        [Fact]
        public void YearsListTemplateYearsThenTheCurrentAndNextYear()
        {
            int d = Dept();
            Template(d, new DateTime(Y - 3, 2, 1), new DateTime(Y - 3, 3, 1));
            // A template without dates adds no year.
            Api.Post("api/ScheduleTemplate", new { TemplateName = "Undated", DepartmentId = d, IsActive = true }).Ok();
            // Per department, the list holds its templates' years (Y-3 here) and then the current
            // and next year, in ascending order; the undated template adds nothing.
            Assert.Equal(new[] { Y - 3, Y, Y + 1 }, Api.Get($"api/Shift/Years/{d}").Ok().Select(x => (int)x));
            var years = Api.Get("api/ScheduleTemplate/Years").Ok().Select(x => (int)x).ToList();
            // The all-departments list may hold extra years from other templates, so only the
            // presence of these three is checked.
            Assert.Empty(new[] { Y - 3, Y, Y + 1 }.Except(years));
        }

        [Fact]
        public void DeleteShiftIsSoftAndRefusedWhileSchedulesUseIt()
        {
            int t = Template(Dept()), a = Shift(t, "Spare"), b = Shift(t, "Busy");
            Assert.True((bool)Api.Delete($"api/Shift/{a}").Ok());
            Api.Get($"api/Shift/{a}").Is(HttpStatusCode.NotFound);
            Assert.Equal(new[] { b }, Ids(new JArray(Shifts(t)), "ShiftId"));
            // The update body sets ChildAssociationCount to 1, and the test then expects deleting
            // the replacement row n to be refused with the schedules message while n stays
            // readable.
            int n = (int)Api.Put($"api/Shift/{b}", new { ShiftName = "Busy", TemplateId = t, DaysOfWeek = "Mon", ShiftTimingId = 1, Rating = "1", DisplayOrder = 2, ChildAssociationCount = 1 }).Ok()["ShiftId"];
            Assert.Contains("Shift is associated with schedules", Api.Delete($"api/Shift/{n}").Text);
            Api.Get($"api/Shift/{n}").Ok();
        }

        [Fact]
        public void ShiftSpecificationsAreTheSeededOnes()
        {
            var names = Api.Get("api/Shift/GetShiftSpecifications").Ok().Select(x => (string)x["ShiftSpecificationName"]);
            // The specification names and their order are fixed by existing data, not by anything
            // this test creates.
            Assert.Equal(new[] { "AM", "MID", "PM", "ON" }, names);
        }

        [Fact]
        public void ShiftTimingsAreAddedUpdatedAndDeletedUnlessAShiftUsesThem()
        {
            Func<object, int> add = body => (int)Api.Post("api/Shift/AddShiftTimings", body).Ok()["ShiftTimingId"];
            // Specification 4 takes a timing whose end is earlier than its start (22:00 to 06:00),
            // and the add is accepted.
            int a = add(new { ShiftSpecificationId = 4, StartTime = "22:00:00", EndTime = "06:00:00", CreatedBy = 1 });
            int b = add(new { ShiftSpecificationId = 4, StartTime = "21:00:00", EndTime = "05:00:00", CreatedBy = 1 });
            Func<JToken> list = () => Api.Get("api/Shift/GetShiftTimingsByShiftSpecification/4").Ok();
            Assert.Contains(a, Ids(list(), "ShiftTimingId"));
            Api.Post("api/Shift/UpdateShiftTimings", new { ShiftTimingId = a, ShiftSpecificationId = 4, StartTime = "22:30:00", EndTime = "06:30:00", IsActive = true, UpdatedBy = 1 }).Ok();
            Assert.Equal("22:30:00", (string)list().Single(x => (int)x["ShiftTimingId"] == a)["StartTime"]);
            // Deleting a timing is a GET route that answers true; b is used by no shift, so it
            // leaves the list.
            Assert.True((bool)Api.Get($"api/Shift/DeleteShiftTimings/{b}").Ok());
            Assert.DoesNotContain(b, Ids(list(), "ShiftTimingId"));
            // A shift now uses timing a, which raises its ChildAssociationCount to 1 and makes the
            // next delete be refused.
            Shift(Template(Dept()), "Night", a);
            Assert.Equal(1, (int)list().Single(x => (int)x["ShiftTimingId"] == a)["ChildAssociationCount"]);
            Assert.Contains("Shifts are associated with the selected Shift Timings", Api.Get($"api/Shift/DeleteShiftTimings/{a}").Text);
        }

        [Fact]
        public void TemplateIsAddedReadUpdatedAndSoftDeleted()
        {
            int d = Dept(), t = Template(d, new DateTime(Y, 6, 1), new DateTime(Y, 8, 31), "Summer");
            var got = Api.Get($"api/ScheduleTemplate/{t}").Ok();
            Assert.Equal(new DateTime(Y, 8, 31), (DateTime)got["EndDate"]);
            Api.Put($"api/ScheduleTemplate/{t}", new { TemplateName = "Summer long", DepartmentId = d, StartDate = new DateTime(Y, 5, 15), EndDate = new DateTime(Y, 9, 15), IsActive = true }).Ok();
            Assert.Equal("Summer long", (string)Api.Get($"api/ScheduleTemplate/{t}").Ok()["TemplateName"]);
            Assert.Contains(t, Ids(Api.Get("api/ScheduleTemplate").Ok(), "Templateid"));
            Assert.True((bool)Api.Delete($"api/ScheduleTemplate/{t}").Ok());
            // After the delete the template reads as 404 and is no longer in the full list.
            Api.Get($"api/ScheduleTemplate/{t}").Is(HttpStatusCode.NotFound);
            Assert.DoesNotContain(t, Ids(Api.Get("api/ScheduleTemplate").Ok(), "Templateid"));
        }

        [Fact]
        public void TemplatesByYearTakeStartOrEndYearAndSearchTheStartYearWithShiftCounts()
        {
            int d = Dept(), t = Template(d, new DateTime(Y - 1, 12, 1), new DateTime(Y, 1, 31));
            Shift(t, "One");
            Shift(t, "Two");
            Assert.Equal(new[] { t }, Ids(Api.Get($"api/ScheduleTemplate/year?year={Y - 1}&departmentIds={d}").Ok(), "Templateid"));
            // The year route matches the start year (Y-1) or the end year (Y), and tolerates stray
            // commas around the department ids.
            Assert.Equal(new[] { t }, Ids(Api.Get($"api/ScheduleTemplate/year?year={Y}&departmentIds=,{d},").Ok(), "Templateid"));
            // Search matches only on the start year and reports the template's two shifts in
            // ChildAssociationCount; asking for year Y therefore finds nothing.
            Assert.Equal(2, (int)Api.Get($"api/ScheduleTemplate/search?year={Y - 1}&departmentIds={d}").Ok().Single()["ChildAssociationCount"]);
            Assert.Empty(Api.Get($"api/ScheduleTemplate/search?year={Y}&departmentIds={d}").Ok());
        }

        [Fact]
        public void CopyTemplatesBringsTheOfferedDepartmentsTemplatesAndShiftsIntoThisYear()
        {
            int a = Dept(), b = Dept();
            int ta = Template(a, new DateTime(Y - 1, 3, 1), new DateTime(Y - 1, 10, 31), "Lot " + (Y - 1));
            int x = Shift(ta, "Lot open"), y = Shift(ta, "Lot close");
            // Reverses the order so that y is first, which checks that the copy keeps display
            // order rather than creation order.
            Api.Post("api/Shift/Reorder", $"{y}:1,{x}:2").Ok();
            // Department b's template runs from Y-2 to Y-1, so it is offered for year Y-1 through
            // its end year only.
            Shift(Template(b, new DateTime(Y - 2, 12, 1), new DateTime(Y - 1, 1, 31)), "Booth");
            Func<int[]> offered = () => Ids(Api.Get($"api/ScheduleTemplate/DepartmentsForCopyTemplates/{Y - 1}").Ok(), "DepartmentId");
            var before = offered();
            Assert.Contains(a, before);
            Assert.Contains(b, before);
            // Copying from Y-1 makes new templates in year Y: a's name "Lot Y-1" becomes "Lot Y",
            // its start moves from Mar 1 of Y-1 to Mar 1 of Y, and its shifts keep their order.
            Assert.True((bool)Api.Get($"api/ScheduleTemplate/copy?year={Y - 1}&departmentIds={a},{b}").Ok());
            var copy = Api.Get($"api/ScheduleTemplate/year?year={Y}&departmentIds={a}").Ok().Single();
            Assert.Equal("Lot " + Y, (string)copy["TemplateName"]);
            Assert.Equal(new DateTime(Y, 3, 1), (DateTime)copy["StartDate"]);
            Assert.Equal(new[] { "Lot close", "Lot open" }, Shifts((int)copy["Templateid"]).Select(s => (string)s["ShiftName"]));
            // b's copy ends Jan 31 of Y, one year after its source's end of Jan 31 of Y-1.
            Assert.Equal(new DateTime(Y, 1, 31), (DateTime)Api.Get($"api/ScheduleTemplate/year?year={Y}&departmentIds={b}").Ok().Single()["EndDate"]);
            // Once copied, neither department is offered for copying from Y-1 again.
            Assert.Empty(offered().Intersect(new[] { a, b }));
        }

        [Fact]
        public void TemplatesByDepartmentListItsActiveTemplates()
        {
            int d = Dept(), t1 = Template(d), t2 = Template(d), gone = Template(d);
            Api.Delete($"api/ScheduleTemplate/{gone}").Ok();
            // The deleted third template is not listed; ids are sorted on the client before
            // comparing.
            Assert.Equal(new[] { t1, t2 }, Ids(Api.Get($"api/ScheduleTemplate/GetTemplatesByDepartment/{d}").Ok(), "Templateid").OrderBy(i => i));
        }

        [Fact]
        public void TemplatesByDepartmentAndWeekAreByDateRangeOrByApprovalQueue()
        {
            int d = Dept(), summer = Template(d, new DateTime(Y, 6, 1), new DateTime(Y, 8, 31), "B summer");
            int winter = Template(d, new DateTime(Y, 1, 1), new DateTime(Y, 2, 28), "A winter");
            // selectedWeek is sent as month/day text, 6/2/Y, which is June 2, the same day the
            // proposal below uses; isApproved is filled in per call.
            string url = $"api/ScheduleTemplate/GetTemplatesByDepartmentAndWorkingWeek?selectedDepartment={d}&selectedWeek=6/2/{Y}&isApproved=";
            // With isApproved=false, templates are picked by date range: June 2 falls inside
            // summer only.
            Assert.Equal(new[] { summer }, Ids(Api.Get(url + "false").Ok(), "Templateid"));
            Assert.Empty(Api.Get(url + "true").Ok());
            Api.Post("api/scheduleproposal/submitSchedule", new { WeekStart = new DateTime(Y, 6, 2, 8, 0, 0), TemplateId = winter, DepartmentId = d, CreatedBy = 1 }).Ok();
            // With isApproved=true, the list follows submitted proposals: winter appears even
            // though its dates do not cover June 2.
            Assert.Equal(new[] { winter }, Ids(Api.Get(url + "true").Ok(), "Templateid"));
        }

        /// <summary>
        /// Each row gives the verb, the route, an optional body and a fragment expected in the
        /// refusal text; the bodies use the lenient single-quote syntax that JObject.Parse accepts.
        /// </summary>
        [Theory]
        [InlineData("GET", "api/Shift/0", null, "ShiftId should not be less than equal to 0.")]
        [InlineData("GET", "api/Shift/999999", null, "The given key was not present")]
        [InlineData("DELETE", "api/Shift/0", null, "ShiftId should not be less than equal to 0.")]
        [InlineData("GET", "api/Shift/TemplateAndYear?templateId=1&year=0", null, "TemplateId or year should not")]
        [InlineData("GET", "api/Shift/GetShiftsByTemplateId/0", null, "Template Id should not")]
        [InlineData("POST", "api/Shift", "{ShiftName:'',TemplateId:0,DaysOfWeek:'Mon',Rating:'1'}", "'Template Id' must be greater than '0'")]
        [InlineData("POST", "api/Shift/UpdateShiftTimings", "{ShiftTimingId:0}", "ShiftTimingId should not be less than equal to 0.")]
        [InlineData("GET", "api/Shift/DeleteShiftTimings/999999", null, "The given key was not present")]
        [InlineData("POST", "api/ScheduleTemplate", "{TemplateName:'x',DepartmentId:1,StartDate:'2024-05-02',EndDate:'2024-05-01'}", "'End Date' must be greater than or equal")]
        [InlineData("DELETE", "api/ScheduleTemplate/0", null, "Schedule Template Id should not")]
        [InlineData("GET", "api/ScheduleTemplate/year?year=0&departmentIds=1", null, "Year entered is not a valid value")]
        [InlineData("GET", "api/ScheduleTemplate/search?year=2024&departmentIds=", null, "Select at leat one department to search templates")]
        [InlineData("GET", "api/ScheduleTemplate/copy?year=0&departmentIds=1", null, "Year should not be less than equal to 0.")]
        [InlineData("GET", "api/ScheduleTemplate/copy?year=2024&departmentIds=", null, "Select at leat one department to copy templates")]
        [InlineData("GET", "api/ScheduleTemplate/GetTemplatesByDepartment/0", null, "Select a department to search templates")]
        [InlineData("GET", "api/ScheduleTemplate/GetTemplatesByDepartmentAndWorkingWeek?selectedDepartment=1&selectedWeek=2024-06-03&isApproved=false", null, "Working Week is inappropriate")]
        public void MistakesAreRefusedWithTheirMessage(string verb, string url, string body, string message)
        {
            // The body is parsed only when present, and the check needs just a non-OK status and
            // the fragment, so the exact error status may differ per route.
            var answer = Api.Send(Api.Instance.Client, new System.Net.Http.HttpMethod(verb), url, body == null ? null : JObject.Parse(body));
            Assert.NotEqual(HttpStatusCode.OK, answer.Status);
            Assert.Contains(message, answer.Text);
        }
    }
}
