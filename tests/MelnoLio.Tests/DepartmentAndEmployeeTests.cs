/*
 * Integration tests that drive the department and employee HTTP endpoints through the Api helper
 * and check the JSON they return. Users and departments are made by posting to the API, while
 * employees, process documents, shift timings and proposed schedule entries are written straight
 * into the database through HRMSEntities. Every name and code gets a random suffix from Unique, so
 * tests can share one database without clashing. Ids turns a returned list into sorted ids, so
 * assertions ignore the order the server returns rows in. Only the employee file test removes its
 * rows afterwards; the other tests leave their data in place.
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
    /// Departments and employees. Each test makes its own users, departments and
    /// employees; employees and process documents have no API of their own, so they go in directly.
    /// </summary>
    public class DepartmentAndEmployeeTests
    {
        /// <summary>
        /// One shared generator for ADP file numbers; Next(100000, 999999) excludes its upper
        /// bound, so numbers run from 100000 to 999998.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// The "N" format prints a GUID as 32 hex digits with no hyphens, so Unique("Ln") gives
        /// "Ln" plus eight hex characters. Results hold only letters, digits and the prefix, so
        /// they can go into a URL path unescaped.
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Posts a user with exactly one role and membership in each given department, and returns
        /// the UserID field of the response body that Ok hands back.
        /// </summary>
        private static int NewUser(int roleId, params int[] departmentIds) =>
            (int)Api.Post("api/User", new
            {
                UserName = Unique("u"), Password = "pw", FirstName = "Fn", LastName = Unique("Ln"), Email = "u@x.local",
                RoleTypes = new[] { new { RoleId = roleId } },
                UserDepartments = departmentIds.Select(d => new { DepartmentId = d }).ToArray()
            }).Ok()["UserID"];

        /// <summary>
        /// A null parentId makes a master department; each director is an anonymous object built by
        /// Director. The response body is returned whole, so callers can read both DepartmentId and
        /// ADPCode from it.
        /// </summary>
        private static JToken NewDepartment(int? parentId, params object[] directors) =>
            Api.Post("api/Department", new { DepartmentName = Unique("Dept "), ADPCode = Unique("C"), ParentId = parentId, Directors = directors }).Ok();

        private static object Director(int userId, bool primary) => new { UserId = userId, IsPrimaryDirector = primary };

        /// <summary>
        /// departmentIds comes after the optional parameters, so callers pass it by name, as in
        /// departmentIds: id. With no ids the employee belongs to no department except, perhaps,
        /// through homeDepartment, which holds a department's ADP code rather than its id.
        /// </summary>
        private static int NewEmployee(DateTime dob, string homeDepartment = null, bool active = true, int? maxHours = 40,
            bool college = false, string gender = "M", params int[] departmentIds)
        {
            using (var db = new HRMSEntities())
            {
                var e = db.Employees.Add(new Employee
                {
                    FirstName = "Fn", LastName = Unique("Ln"), DOB = dob, Gender = gender, ADPFileNo = random.Next(100000, 999999),
                    IsActive = active, MaxHoursPerWeek = maxHours, IsCollegeStudent = college, HomeDepartment = homeDepartment,
                    SeasonStartDate = new DateTime(DateTime.Today.Year, 1, 1), CreatedOn = DateTime.Now, UpdatedOn = DateTime.Now
                });
                // This first save gives e.EmployeeID its database value; the department links
                // below need that id, which is why there are two saves.
                db.SaveChanges();
                foreach (var d in departmentIds)
                    db.EmployeeDepartments.Add(new EmployeeDepartment { EmployeeID = e.EmployeeID, DepartmentID = d });
                db.SaveChanges();
                return e.EmployeeID;
            }
        }

        /// <summary>
        /// Sorts ascending, so two lists with the same ids in a different order compare equal. The
        /// key defaults to EmployeeID; department and user lists pass their own key.
        /// </summary>
        private static int[] Ids(JToken list, string key = "EmployeeID") => list.Select(x => (int)x[key]).OrderBy(x => x).ToArray();

        [Fact]
        public void DepartmentIsAddedWithItsDirectorsAndFoundByIdListCodeAndUser()
        {
            int d1 = NewUser(4), d2 = NewUser(4);
            // The same user as plain and as primary director keeps only the primary entry.
            var added = NewDepartment(null, Director(d1, false), Director(d1, true), Director(d2, false));
            int id = (int)added["DepartmentId"];

            var read = Api.Get($"api/Department/{id}").Ok();
            Assert.Equal((string)added["DepartmentName"], (string)read["DepartmentName"]);
            // The three director entries above name only two users, so two ids come back.
            Assert.Equal(new[] { d1, d2 }, Ids(read["Directors"], "UserId"));
            Assert.True((bool)read["Directors"].Single(x => (int)x["UserId"] == d1)["IsPrimaryDirector"]);
            Assert.Contains(id, Ids(Api.Get("api/Department").Ok(), "DepartmentId"));
            // Lookup by ADP code must lead back to the same department id.
            Assert.Equal(id, (int)Api.Get($"api/department/code/{added["ADPCode"]}").Ok()["DepartmentId"]);
            // Without a directors list the department is added with none.
            Assert.Empty(Api.Get($"api/Department/{Api.Post("api/Department", new { DepartmentName = Unique("Dept "), ADPCode = Unique("C") }).Ok()["DepartmentId"]}").Ok()["Directors"]);

            // A user's departments are those the user belongs to and those the user directs.
            var member = (int)NewDepartment(null)["DepartmentId"];
            int user = NewUser(2, member);
            // The PUT sends the name and code back unchanged and replaces the whole director list
            // with one primary director, so d1 no longer directs this department.
            Api.Put($"api/Department/{id}", new { DepartmentName = (string)added["DepartmentName"], ADPCode = (string)added["ADPCode"], IsActive = true, Directors = new[] { Director(user, true) } }).Ok();
            Assert.Equal(new[] { id, member }.OrderBy(x => x), Ids(Api.Get($"api/department/user/{user}").Ok(), "DepartmentId"));
            // d1 belongs to no department and, after the PUT above, directs none, so its list is
            // empty.
            Assert.Empty(Api.Get($"api/department/user/{d1}").Ok());
        }

        [Fact]
        public void DepartmentUpdateReplacesDirectorsAndParentZeroMakesAMaster()
        {
            int d1 = NewUser(4), d2 = NewUser(4);
            var master = (int)NewDepartment(null)["DepartmentId"];
            var sub = (int)NewDepartment(master, Director(d1, true))["DepartmentId"];

            // The new director list holds only d2, and the read-back shows d1 gone, so an update
            // replaces directors rather than adding to them.
            Api.Put($"api/Department/{sub}", new { DepartmentName = "Renamed", ADPCode = Unique("C"), ParentId = master, IsActive = true, Directors = new[] { Director(d2, true) } }).Ok();
            var read = Api.Get($"api/Department/{sub}").Ok();
            Assert.Equal("Renamed", (string)read["DepartmentName"]);
            Assert.Equal(master, (int)read["ParentId"]);
            Assert.Equal(new[] { d2 }, Ids(read["Directors"], "UserId"));

            // ParentId 0 is read back as null, which makes the department a master. Leaving
            // Directors out of the body clears the existing list.
            Api.Put($"api/Department/{sub}", new { DepartmentName = "Renamed", ADPCode = Unique("C"), ParentId = 0, IsActive = true }).Ok();
            read = Api.Get($"api/Department/{sub}").Ok();
            Assert.Equal(JTokenType.Null, read["ParentId"].Type);
            Assert.Empty(read["Directors"]);
        }

        [Fact]
        public void OnlyASubDepartmentIsDeletedAndThenHidden()
        {
            var master = (int)NewDepartment(null)["DepartmentId"];
            var sub = NewDepartment(master);
            int id = (int)sub["DepartmentId"];

            // Deleting a master fails with status 500, and the message must name the reason.
            var refused = Api.Delete($"api/Department/{master}").Is(HttpStatusCode.InternalServerError);
            Assert.Contains("Master department cannot be deleted", refused.Text);
            Assert.True((bool)Api.Delete($"api/Department/{id}").Ok());
            // After the delete, the department is not found by id or by code and is missing from
            // the full list, while its master is still listed.
            Api.Get($"api/Department/{id}").Is(HttpStatusCode.NotFound);
            Api.Get($"api/department/code/{sub["ADPCode"]}").Is(HttpStatusCode.NotFound);
            Assert.DoesNotContain(id, Ids(Api.Get("api/Department").Ok(), "DepartmentId"));
            Assert.Contains(master, Ids(Api.Get("api/Department").Ok(), "DepartmentId"));
        }

        [Fact]
        public void DirectorsAreTheUsersInTheDirectorRole()
        {
            // Role 4 is the one the directors list draws on; a role 2 user must not appear there.
            int director = NewUser(4), other = NewUser(2);
            var ids = Ids(Api.Get("api/department/Directors").Ok(), "UserID");
            Assert.Contains(director, ids);
            Assert.DoesNotContain(other, ids);
        }

        [Theory]
        [InlineData("POST", "api/Department", HttpStatusCode.BadRequest)]
        [InlineData("PUT", "api/Department/0", HttpStatusCode.NotFound)]
        [InlineData("DELETE", "api/Department/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/Department/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/department/user/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/department/user/999999", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/department/code/NO-SUCH-CODE", HttpStatusCode.NotFound)]
        public void BadDepartmentRequestsAreRefused(string method, string url, HttpStatusCode status)
        {
            // One body serves every row: its empty DepartmentName makes the POST a bad request,
            // while the PUT fails earlier on the unknown id 0. GET and DELETE rows send no body.
            var body = new { DepartmentName = "", ADPCode = "X", IsActive = true, Directors = new object[0] };
            Api.Send(Api.Instance.Client, new System.Net.Http.HttpMethod(method), url, method == "GET" || method == "DELETE" ? null : body).Is(status);
        }

        [Fact]
        public void EmployeeListsFollowTheActiveFlagAndTheDepartment()
        {
            var dept = NewDepartment(null);
            int id = (int)dept["DepartmentId"];
            // Three ways to relate to the department: a direct link row, a home department given
            // by ADP code with no link row, and a link row on an inactive employee.
            int mapped = NewEmployee(DateTime.Today.AddYears(-30), departmentIds: id);
            int home = NewEmployee(DateTime.Today.AddYears(-30), homeDepartment: (string)dept["ADPCode"]);
            int inactive = NewEmployee(DateTime.Today.AddYears(-30), active: false, departmentIds: id);

            var active = Ids(Api.Get("api/Employee").Ok());
            Assert.Contains(mapped, active);
            Assert.DoesNotContain(inactive, active);
            // The plain employee list and active/true must return the same ids.
            Assert.Equal(active, Ids(Api.Get("api/employee/active/true").Ok()));
            // false lists every employee, the active ones too.
            Assert.Contains(mapped, Ids(Api.Get("api/employee/active/false").Ok()));
            Assert.Contains(inactive, Ids(Api.Get("api/employee/active/false").Ok()));
            // The department list takes both the linked and the home-department employee and
            // leaves out the inactive one, even though it is linked.
            Assert.Equal(new[] { mapped, home }, Ids(Api.Get($"api/employee/departmentwise/{id}").Ok()));
        }

        [Fact]
        public void EmployeeIsReadWithDefaultsAndItsDetailsUpdated()
        {
            // A null weekly limit with the college flag set is what triggers the ambassador
            // default checked below.
            int id = NewEmployee(DateTime.Today.AddYears(-20), maxHours: null, college: true);
            var read = Api.Get($"api/Employee/{id}").Ok();
            // A college student without weekly hours gets the ambassador default.
            Assert.Equal(int.Parse((string)Api.Get("api/employee/ambassadorMaxHoursPerWeek").Ok()), (int)read["MaxHoursPerWeek"]);
            Assert.False(string.IsNullOrEmpty((string)Api.Get("api/employee/maxHoursPerWeek").Ok()));

            // The JSON just read is edited and sent back whole, so every other field keeps its
            // stored value.
            read["Phone"] = "555-7777";
            read["MaxHoursPerWeek"] = 12;
            read["IsActive"] = false;
            Api.Put($"api/Employee/{id}", read).Ok();
            var after = Api.Get($"api/Employee/{id}").Ok();
            Assert.Equal("555-7777", (string)after["Phone"]);
            Assert.Equal(12, (int)after["MaxHoursPerWeek"]);
            Assert.False((bool)after["IsActive"]);
        }

        [Fact]
        public void EmployeeDepartmentsAreReplacedByTheList()
        {
            var home = NewDepartment(null);
            int d1 = (int)home["DepartmentId"], d2 = (int)NewDepartment(null)["DepartmentId"], d3 = (int)NewDepartment(null)["DepartmentId"];
            // The employee starts linked to d3 only; its home department is d1, given by d1's ADP
            // code.
            int id = NewEmployee(DateTime.Today.AddYears(-30), homeDepartment: (string)home["ADPCode"], departmentIds: d3);

            // The body is a comma-separated id list, and its trailing comma is accepted. The
            // result has only d1 and d2, so d3's link is removed.
            Assert.True((bool)Api.Put($"api/employee/department/{id}", $"{d1},{d2},").Ok());
            var list = Api.Get($"api/employee/department/{id}").Ok();
            Assert.Equal(new[] { d1, d2 }, Ids(list, "DepartmentId"));
            // d1 is flagged as home because its ADP code matches the employee's HomeDepartment,
            // not because of the order in the list.
            Assert.True((bool)list.Single(x => (int)x["DepartmentId"] == d1)["IsHomeDepartment"]);
            Assert.False((bool)list.Single(x => (int)x["DepartmentId"] == d2)["IsHomeDepartment"]);

            // An empty list removes every department link.
            Api.Put($"api/employee/department/{id}", "").Ok();
            Assert.Empty(Api.Get($"api/employee/department/{id}").Ok());
        }

        [Fact]
        public void EmployeeFilesFollowTheListAndTheMinorsDocuments()
        {
            // A 30-year-old and a 15-year-old, so the document lists can differ by age.
            int adult = NewEmployee(DateTime.Today.AddYears(-30)), minor = NewEmployee(DateTime.Today.AddYears(-15));
            ProcessDoc w4, permit;
            // Process documents are written straight to the table, and the finally block below
            // deletes them and the employees' file rows, so later file lists do not include them.
            using (var db = new HRMSEntities())
            {
                w4 = db.ProcessDocs.Add(new ProcessDoc { Title = Unique("W-4 "), DateCreated = DateTime.Now });
                permit = db.ProcessDocs.Add(new ProcessDoc { Title = Unique("Permit 14-17 "), DateCreated = DateTime.Now });
                db.SaveChanges();
            }
            try
            {
                Func<int, JToken> files = e => Api.Get($"api/employee/file/{e}").Ok();
                // The permit document appears in the minor's list but not in the adult's.
                Assert.DoesNotContain(permit.ProcessDocID, Ids(files(adult), "ProcessDocID"));
                Assert.Contains(permit.ProcessDocID, Ids(files(minor), "ProcessDocID"));

                // Spaces around ids and a trailing comma are tolerated. Both documents made here
                // then read as submitted.
                Api.Put($"api/employee/file/{minor}", $" {w4.ProcessDocID},{permit.ProcessDocID}, ").Ok();
                Assert.True(files(minor).Where(x => (int)x["ProcessDocID"] >= w4.ProcessDocID).All(x => (bool)x["IsProcessDocSubmitted"]));
                // Sending only the permit un-submits w4, so each PUT replaces the whole set of
                // submitted documents rather than adding to it.
                Api.Put($"api/employee/file/{minor}", $"{permit.ProcessDocID}").Ok();
                var doc = files(minor).Single(x => (int)x["ProcessDocID"] == w4.ProcessDocID);
                Assert.False((bool)doc["IsProcessDocSubmitted"]);
                Assert.False((bool)Api.Get($"api/Employee/{minor}").Ok()["IsEmpFileComplete"]);
                // An empty item between two commas makes the request fail with status 500.
                Api.Put($"api/employee/file/{minor}", "3,,5").Is(HttpStatusCode.InternalServerError);
            }
            finally
            {
                using (var db = new HRMSEntities())
                {
                    db.EmployeeFiles.RemoveRange(db.EmployeeFiles.Where(f => f.EmployeeID == minor || f.EmployeeID == adult));
                    db.ProcessDocs.RemoveRange(db.ProcessDocs.Where(d => d.ProcessDocID == w4.ProcessDocID || d.ProcessDocID == permit.ProcessDocID));
                    db.SaveChanges();
                }
            }
        }

        /// <summary>A 4 by 2 pixel PNG.</summary>
        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAH0lEQVR42gXBAQEAAAiDMIIZjGAPQSw3oCNpBHamzR53ogrxwe3tywAAAABJRU5ErkJggg==";

        [Fact]
        public void EmployeeImageIsStoredAsSentAndCroppedOnRead()
        {
            int id = NewEmployee(DateTime.Today.AddYears(-30));
            // Before any upload, the image endpoint answers with a null ConvertedImage rather than
            // a 404.
            Assert.Equal(JTokenType.Null, Api.Get($"api/employee/image/{id}").Ok()["ConvertedImage"].Type);

            Api.Put($"api/employee/image/{id}", new { ConvertedImage = Png, ContentType = "image/png", FileName = "a.png" }).Ok();
            var image = Api.Get($"api/employee/image/{id}").Ok();
            // Image1 holds the base64 text exactly as sent, while ConvertedImage holds the
            // processed copy.
            Assert.Equal(Png, (string)image["Image1"]);
            var cropped = Convert.FromBase64String((string)image["ConvertedImage"]);
            // Reads four bytes as one big-endian 32-bit integer. In a PNG, bytes 16 and 20 begin
            // the width and the height in the IHDR chunk, so the cropped copy must be 174 by 184
            // pixels.
            Func<int, int> header = at => (cropped[at] << 24) | (cropped[at + 1] << 16) | (cropped[at + 2] << 8) | cropped[at + 3];
            Assert.Equal(new[] { 174, 184 }, new[] { header(16), header(20) });

            // A second image overwrites the first in the same row.
            Api.Put($"api/employee/image/{id}", new { ConvertedImage = Png, ContentType = "image/png", FileName = "b.png" }).Ok();
            var again = Api.Get($"api/employee/image/{id}").Ok();
            Assert.Equal("b.png", (string)again["FileName"]);
            // The ImageID stays the same, so the second upload updates the row instead of adding a
            // new one.
            Assert.Equal((int)image["ImageID"], (int)again["ImageID"]);
        }

        [Fact]
        public void NotesAreListedNewestFirstWithTheirAuthor()
        {
            int id = NewEmployee(DateTime.Today.AddYears(-30)), author = NewUser(2);
            // The first note is written as user 1; its author name is checked below.
            Api.Post("api/employee/notes", new { EmployeeID = id, UserID = 1, NoteText = "first" }).Ok();
            Api.Post("api/employee/notes", new { EmployeeID = id, UserID = author, NoteText = "second" }).Ok();
            var notes = Api.Get($"api/employee/notes/{id}").Ok();
            Assert.Equal(new[] { "second", "first" }, notes.Select(n => (string)n["NoteText"]));
            // Newest first puts "first" at index 1, and user 1 is reported as System
            // Administrator.
            Assert.Equal("System Administrator", (string)notes[1]["NoteFrom"]);
            // A note with empty text is refused with 400.
            Api.Post("api/employee/notes", new { EmployeeID = id, UserID = 1, NoteText = "" }).Is(HttpStatusCode.BadRequest);
        }

        [Fact]
        public void VacationsKeepTheirHistoryAndTheCurrentListHoldsActiveOnes()
        {
            int id = NewEmployee(DateTime.Today.AddYears(-30));
            // Posts a vacation from `from` to `to` days after today and returns its VacationId.
            Func<int, int, int> add = (from, to) => (int)Api.Post("api/employee/vacation", new
            { EmployeeId = id, UserId = 1, StartDate = DateTime.Today.AddDays(from), EndDate = DateTime.Today.AddDays(to), IsActive = true }).Ok()["VacationId"];
            // Vacations starting in 2, 10 and 0 days; the last one both starts and ends today.
            int kept = add(2, 5), dropped = add(10, 12), endsToday = add(0, 0);
            // This one starts about nine months out, past the six-month window.
            add(270, 275);

            Assert.True((bool)Api.Delete($"api/employee/vacation/{dropped}").Ok());
            var history = Api.Get($"api/employee/vacation/{id}").Ok();
            // Five history rows: four additions plus one deletion.
            Assert.Equal(5, history.Count());
            // The deleted vacation has two rows whose descriptions start with Added and Deleted;
            // sorting makes the comparison independent of row order.
            Assert.Equal(new[] { "Added", "Deleted" }, history.Where(v => (int)v["VacationId"] == dropped)
                .Select(v => ((string)v["Description"]).Split(' ')[0]).OrderBy(x => x));
            // Ends today or later and starts within six months.
            Assert.Equal(new[] { kept, endsToday }, Ids(Api.Get($"api/employee/vacation/six/{id}").Ok(), "VacationId"));
            // Deleting an id with no vacation gives 404.
            Api.Delete("api/employee/vacation/999999").Is(HttpStatusCode.NotFound);
        }

        [Theory]
        [InlineData(-3, -1)]
        [InlineData(5, 2)]
        public void VacationInThePastOrEndingBeforeItStartsIsRefused(int from, int to)
        {
            // The two rows are a start three days back and an end three days before the start;
            // either one must give 400.
            Api.Post("api/employee/vacation", new
            { EmployeeId = 1, UserId = 1, StartDate = DateTime.Today.AddDays(from), EndDate = DateTime.Today.AddDays(to), IsActive = true })
                .Is(HttpStatusCode.BadRequest);
        }

        [Fact]
        public void VacationValidatorReadsTodayOnEachCheck()
        {
            // The day turns between building the validator and checking (from UTC-12 to UTC+14).
            var zone = Environment.GetEnvironmentVariable("TZ");
            try
            {
                Environment.SetEnvironmentVariable("TZ", "Etc/GMT+12");
                // TimeZoneInfo caches the local zone; clearing the cache makes DateTime.Today read
                // TZ afresh.
                TimeZoneInfo.ClearCachedData();
                var validator = new MelnoLio.Validator.VacationValidator();
                // Today's date in UTC-12, taken right after the validator is built.
                var builtOn = DateTime.Today;
                // At the same moment, UTC+14 is 26 hours ahead, so DateTime.Today is now one or
                // two days later than builtOn.
                Environment.SetEnvironmentVariable("TZ", "Etc/GMT-14");
                TimeZoneInfo.ClearCachedData();
                // A start of builtOn now lies in the past, so the check throws only if the
                // validator reads today during IsValid rather than when it was built.
                Assert.Throws<FluentValidation.ValidationException>(() => validator.IsValid(new MelnoLio.Abstraction.Employee.Vacation { StartDate = builtOn, EndDate = DateTime.Today }));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void UnavailableTimesAreOnePerDayAndRemoved()
        {
            int id = NewEmployee(DateTime.Today.AddYears(-30));
            Func<string, int, JToken> add = (day, timing) =>
                Api.Post($"api/employee/unavailable/{id}", new { EmployeeID = id, DayOfWeek = day, ShiftTimingId = timing }).Ok();
            // Its id is kept so it can be deleted, and deleted a second time, below.
            int friday = (int)add("Friday", 2)["BlackoutID"];
            add("Monday", 1);
            // A second Monday entry replaces the first one: the list below has one Monday row,
            // holding timing 3.
            add("Monday", 3);
            var list = Api.Get($"api/employee/unavailable/{id}").Ok();
            // Monday is listed before Friday, though Friday was added first.
            Assert.Equal(new[] { "Monday", "Friday" }, list.Select(b => (string)b["DayOfWeek"]));
            Assert.Equal(3, (int)list[0]["ShiftTimingId"]);

            Assert.True((bool)Api.Delete($"api/employee/unavailable/{friday}").Ok());
            Assert.Single(Api.Get($"api/employee/unavailable/{id}").Ok());
            // A second delete of the same id gives 404.
            Api.Delete($"api/employee/unavailable/{friday}").Is(HttpStatusCode.NotFound);
        }

        [Fact]
        public void FilterUnavailableEmployeesAppliesTheMinorRulesAndBlackouts()
        {
            int dept = (int)NewDepartment(null)["DepartmentId"];
            int adult = NewEmployee(DateTime.Today.AddYears(-30), departmentIds: dept);
            int other = NewEmployee(DateTime.Today.AddYears(-40), departmentIds: dept);
            int minor = NewEmployee(DateTime.Today.AddYears(-15), departmentIds: dept);
            // A Monday in October: a school day in session, under 15's limits (3 hours, 7:00 to 19:00).
            var monday = new DateTime(DateTime.Today.Year, 10, 1);
            while (monday.DayOfWeek != DayOfWeek.Monday) monday = monday.AddDays(1);
            // Posts a shift from `from` to `to` hours after midnight on that Monday, with the week
            // start written as M/d/yyyy in the invariant culture, and returns the sorted ids of
            // the employees offered.
            Func<int, int, bool, int[]> filter = (from, to, assign) => Ids(Api.Post(
                $"api/employee/FilterUnavailableEmployees?departmentId={dept}&selectedWeekStart={monday.ToString("M/d/yyyy", CultureInfo.InvariantCulture)}" +
                $"&weekDay=Monday&shiftSpecificationId=1&isAssignemp={assign}",
                new { StartDate = monday.AddHours(from), EndDate = monday.AddHours(to) }).Ok());

            // At 16:00 to 18:00 nobody is left out: the shift is short and ends before 19:00.
            Assert.Equal(new[] { adult, other, minor }.OrderBy(x => x), filter(16, 18, false));
            Assert.DoesNotContain(minor, filter(9, 13, false));   // longer than a school day allows
            Assert.DoesNotContain(minor, filter(20, 22, false));  // after 19:00

            int timing;
            using (var db = new HRMSEntities())
            {
                // A shift timing of 8:00 to 14:00, written straight to the table, for the adult's
                // blackout.
                var t = db.ShiftTimings.Add(new ShiftTiming { ShiftSpecificationId = 1, StartTime = new TimeSpan(8, 0, 0), EndTime = new TimeSpan(14, 0, 0), IsActive = true });
                db.SaveChanges();
                timing = t.ShiftTimingId;
            }
            Api.Post($"api/employee/unavailable/{adult}", new { EmployeeID = adult, DayOfWeek = "Monday", ShiftTimingId = timing }).Ok();
            // Blackouts count only with isAssignemp; those whose blackout covers the shift are left out.
            Assert.Equal(new[] { adult, other, minor }.OrderBy(x => x), filter(9, 11, false));
            Assert.Equal(new[] { other, minor }.OrderBy(x => x), filter(9, 11, true));
            // A 13:00 to 15:00 shift runs past the blackout's 14:00 end, so the blackout does not
            // cover it and the adult stays in.
            Assert.Equal(new[] { adult, other, minor }.OrderBy(x => x), filter(13, 15, true));

            // Six or more stored entries in the week leave a minor out (an inactive shift adds no hours).
            using (var db = new HRMSEntities())
            {
                // The shift is inactive, so the entries add no hours; the template spans the week
                // that starts on the Monday.
                var shift = new Shift { ShiftName = Unique("Seven"), ShiftTimingId = 1, DisplayOrder = 1, IsActive = false,
                    ScheduleTemplate = new ScheduleTemplate { TemplateName = Unique("Seven"), DepartmentId = dept, StartDate = monday, EndDate = monday.AddDays(6), IsActive = true } };
                // One entry per day from 7:00 to 8:00, seven in all, for the minor only.
                for (int d = 0; d < 7; d++)
                    db.ProposedScheduleEntries.Add(new ProposedScheduleEntry { Shift = shift, UserID = 1, EmployeeID = minor,
                        StartDate = monday.AddDays(d).AddHours(7), EndDate = monday.AddDays(d).AddHours(8), CreateDate = DateTime.Now });
                db.SaveChanges();
            }
            // The same 16:00 to 18:00 shift that passed earlier now leaves the minor out, so the
            // entry count alone is what excludes them.
            Assert.DoesNotContain(minor, filter(16, 18, false));
        }

        [Fact]
        public void UserScopedEmployeeListsFollowTheUsersDepartments()
        {
            int dept = (int)NewDepartment(null)["DepartmentId"];
            var today = DateTime.Today;
            int birthdayToday = NewEmployee(today.AddYears(-30), departmentIds: dept);
            // Born on 1 January, so the birthday has passed unless today is 1 January.
            int birthdayPassed = NewEmployee(new DateTime(today.Year - 25, 1, 1), departmentIds: dept);
            int inactive = NewEmployee(today.AddYears(-30), active: false, departmentIds: dept);
            // A role 4 user in the department, whose employee lists are checked below.
            int user = NewUser(4, dept);

            // The inactive employee is left out of the department-wise list.
            Assert.Equal(new[] { birthdayToday, birthdayPassed }.OrderBy(x => x), Ids(Api.Get($"api/employee/GetEmployeesDepartmentWise/{user}").Ok()));
            // With isActive=false only the inactive employee comes back, so the flag chooses one
            // group rather than widening the list.
            Assert.Equal(new[] { inactive }, Ids(Api.Get($"api/employee/GetEmployeesDirectoruser?userId={user}&isActive=false").Ok()));
            Assert.Equal(2, Api.Get($"api/employee/GetEmployeesDirectoruser?userId={user}&isActive=true").Ok().Count());
            // Birthdays already passed this year, today's not included.
            var birthdays = Ids(Api.Get($"api/employee/GetEmployeesForAssignedDepartments/{user}").Ok());
            Assert.DoesNotContain(birthdayToday, birthdays);
            // On 1 January the birthday is today, which counts as not passed, so the expectation
            // is false; on any later day it is true.
            Assert.Equal(today.DayOfYear > 1, birthdays.Contains(birthdayPassed));
            // A user id that does not exist gives 404.
            Api.Get("api/employee/GetEmployeesForAssignedDepartments/999999").Is(HttpStatusCode.NotFound);
        }

        [Theory]
        [InlineData("GET", "api/Employee/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/Employee/999999", HttpStatusCode.NotFound)]
        [InlineData("PUT", "api/Employee/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/departmentwise/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/departmentwise/999999", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/department/0", HttpStatusCode.NotFound)]
        [InlineData("PUT", "api/employee/department/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/file/0", HttpStatusCode.NotFound)]
        [InlineData("PUT", "api/employee/file/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/image/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/image/999999", HttpStatusCode.NotFound)]
        [InlineData("PUT", "api/employee/image/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/notes/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/vacation/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/vacation/six/0", HttpStatusCode.NotFound)]
        [InlineData("DELETE", "api/employee/vacation/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/unavailable/0", HttpStatusCode.NotFound)]
        [InlineData("POST", "api/employee/unavailable/0", HttpStatusCode.NotFound)]
        [InlineData("DELETE", "api/employee/unavailable/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/GetEmployeesForAssignedDepartments/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/GetEmployeesDepartmentWise/0", HttpStatusCode.NotFound)]
        [InlineData("GET", "api/employee/GetEmployeesDirectoruser?userId=0&isActive=true", HttpStatusCode.NotFound)]
        [InlineData("POST", "api/employee/FilterUnavailableEmployees?departmentId=0&selectedWeekStart=10/5/2026&weekDay=Monday&shiftSpecificationId=1&isAssignemp=false", HttpStatusCode.NotFound)]
        [InlineData("POST", "api/employee/FilterUnavailableEmployees?departmentId=1&selectedWeekStart=10/5/2026&weekDay=&shiftSpecificationId=1&isAssignemp=false", HttpStatusCode.NotFound)]
        [InlineData("POST", "api/employee/FilterUnavailableEmployees?departmentId=1&selectedWeekStart=2026-10-05&weekDay=Monday&shiftSpecificationId=1&isAssignemp=false", HttpStatusCode.InternalServerError)]
        public void BadEmployeeRequestsAreRefused(string method, string url, HttpStatusCode status)
        {
            // One body carries the fields for every endpoint in the list: the unavailable-time
            // fields, an image and a shift from 9:00 to 11:00. Department id 0 or an empty weekDay
            // gives 404, while a week start written in a form other than M/d/yyyy gives 500.
            var body = new { EmployeeID = 1, DayOfWeek = "Monday", ShiftTimingId = 1, ConvertedImage = Png, StartDate = new DateTime(2026, 10, 5, 9, 0, 0), EndDate = new DateTime(2026, 10, 5, 11, 0, 0) };
            Api.Send(Api.Instance.Client, new System.Net.Http.HttpMethod(method), url, method == "GET" || method == "DELETE" ? null : body).Is(status);
        }
    }
}
