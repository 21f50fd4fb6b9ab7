/*
 * Drives EmployeePortalController through the in-memory Api in three ways: signed out, with the
 * seeded admin token, and with a token that an employee's own sign-in returns. Applications are
 * submitted signed out and then read back with the admin token. Last names get a random Tag so
 * that rows left by earlier runs in the shared database can't be confused with this run's.
 * Schedule tests first ask the server for the current week's start and then pass that back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// The employee portal and the employment application (EmployeePortalController).
    /// Seeded employees sign in with their first initial and last name (aberg, bcole, ...) and the
    /// last four digits of their SSN (1001..1005). The file upload, the file fetch and the PDF
    /// export need the ASP.NET host (HttpContext), so they are tried on the running program only.
    /// </summary>
    public class EmployeePortalTests
    {
        /// <summary>
        /// Eight hex characters of a new GUID, so each run's names are unique in a database that
        /// keeps rows between runs.
        /// </summary>
        private static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 8);

        private static Answer Anonymous(HttpMethod method, string url, object body) => Api.Send(Api.Instance.Anonymous, method, url, body);

        /// <summary>
        /// Employee sign-in goes through the client that carries no admin token, as a real portal
        /// user would.
        /// </summary>
        private static Answer Login(string name, string password) =>
            Anonymous(HttpMethod.Post, "api/EmployeePortal/LoginEmployee", new { UserName = name, Password = password });

        /// <summary>
        /// Uses the token-less client with a bearer header on this one request, so the server
        /// checks the given employee token and not the admin's default header.
        /// </summary>
        private static Answer WithToken(string token, string url)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var response = Api.Instance.Anonymous.SendAsync(request).Result;
            return new Answer(response.StatusCode, response.Content.ReadAsByteArrayAsync().Result, response);
        }

        /// <summary>Submits an application anonymously, as the portal does, and answers its id.</summary>
        private static int Submit(object application, string lastName)
        {
            // The submit answers 201 with a message string, and so does the admin's application
            // list; Last picks the newest row with that last name, since the list comes back in
            // ascending Id order.
            Assert.Equal("Employment application submitted successfully", (string)Anonymous(HttpMethod.Post, "api/EmployeePortal/CRF", application).Is(HttpStatusCode.Created).Json);
            return (int)Api.Get("api/EmployeePortal/CRF").Is(HttpStatusCode.Created).Json.Last(c => (string)c["LastName"] == lastName)["Id"];
        }

        /// <summary>
        /// Asks for the three-week list around today and returns the Value of the entry the server
        /// marks Selected, an M/d/yyyy start date that the callers parse again.
        /// </summary>
        private static string ThisWeek() => (string)Api.Get("api/EmployeePortal/GetThreeWeekList?ScheduleStart=" + DateTime.Today.ToString("yyyy-MM-dd")).Ok().Single(w => (bool)w["Selected"])["Value"];

        /// <summary>
        /// Sends the given entries in the body and the employee and week in the query string; with
        /// an empty array the server builds the entries from the shifts instead.
        /// </summary>
        private static Answer Entries(int employeeId, string week, object entries) =>
            Api.Post($"api/EmployeePortal/GetScheduleEntriesbyEmployee?EmployeeId={employeeId}&selectedWeekStart={week}", entries);

        /// <summary>
        /// The ADP pull tests may have ended the seeded employees (ADPStatus T) and added others, so
        /// every employee is tried: one active in ADP is let in, any other is told it is inactive.
        /// </summary>
        [Fact]
        public void EmployeesSignInWithInitialLastNameAndSsnDigitsWhileActiveInAdp()
        {
            string token = null;
            // Only employees with an SSN longer than five characters are tried, so that
            // Substring(5) below can't throw; for a nine-digit SSN it leaves the last four digits.
            foreach (var employee in Api.Get("api/employee/active/false").Ok().Where(e => ((string)e["SSN"] ?? "").Length > 5))
            {
                // The user name is the upper-cased first initial plus the last name (Ann Berg
                // gives ABerg), and the password is padded with spaces on both sides, so the
                // sign-in must ignore case and trim.
                var answer = Login(((string)employee["FirstName"]).Substring(0, 1).ToUpper() + employee["LastName"], " " + ((string)employee["SSN"]).Substring(5) + " ");
                // Only ADPStatus A may sign in. token keeps the last such employee's token for the
                // department check below.
                if ((string)employee["ADPStatus"] == "A")
                {
                    Assert.Equal((int)employee["EmployeeID"], (int)answer.Ok()["UserID"]);
                    token = (string)answer.Json["Token"];
                }
                else
                    Assert.Equal("Employee is Inactive.", (string)answer.Is(HttpStatusCode.NotFound).Json["Message"]);
            }
            var departments = WithToken(token, "api/EmployeePortal/GetDepartments").Ok();
            Assert.Contains("Concessions", departments.Select(d => (string)d["DepartmentName"]));
            // The same call without any token is refused with 401.
            Anonymous(HttpMethod.Get, "api/EmployeePortal/GetDepartments", null).Is(HttpStatusCode.Unauthorized);
        }

        /// <summary>
        /// One case is a real user name with another employee's digits; the other is a user name
        /// that matches nobody. Both get the same message.
        /// </summary>
        [Theory]
        [InlineData("aberg", "1002")]
        [InlineData("bberg", "1001")]
        public void WrongCredentialsAreRefused(string name, string password)
        {
            var answer = Login(name, password).Is(HttpStatusCode.NotFound);
            Assert.Equal("Invalid Username/Password.", (string)answer.Json["Message"]);
        }

        [Fact]
        public void AUserWhoIsNoEmployeeSignsInWithTheApplicationListRight()
        {
            // The admin has no employee row, yet the employee sign-in still accepts it and returns
            // its rights list.
            var user = Login("admin", "admin").Ok();
            Assert.Equal("System", (string)user["FirstName"]);
            Assert.Contains("candidatereleaseformlist", user["Rights"].Select(r => (string)r));
        }

        [Fact]
        public void ScheduleEntriesComeFromTheApprovedShiftsOfTheEmployeesWeek()
        {
            var week = ThisWeek();
            var start = DateTime.ParseExact(week, "M/d/yyyy", CultureInfo.InvariantCulture);
            // Employee 3 with no given entries: every entry must fall between the week's start and
            // one tick before the next week.
            var entries = Entries(3, week, new object[0]).Ok();
            Assert.All(entries, e =>
            {
                Assert.Equal("Cara Dunn", (string)e["EmployeeName"]);
                Assert.InRange((DateTime)e["StartTime"], start, start.AddDays(7).AddTicks(-1));
            });
            // The department text joins two names with an HTML line break, and the shift starting
            // today must come back with EntryType 0.
            Assert.Contains(entries, e => ((DateTime)e["StartTime"]).Date == DateTime.Today && (string)e["DepartmentName"] == "Grounds<br />Field crew" && (int)e["EntryType"] == 0);
        }

        [Fact]
        public void GivenScheduleEntriesAreFilteredToTheEmployeeAndWeek()
        {
            var week = ThisWeek();
            var start = DateTime.ParseExact(week, "M/d/yyyy", CultureInfo.InvariantCulture);
            // Of these four, two are dropped: one belongs to employee 2, and one starts exactly
            // seven days after the week start, which shows the week's end is exclusive. 23:00 on
            // day six is kept.
            var given = new[]
            {
                new { EmployeeID = 3, StartTime = start.AddHours(9), Title = "mine" },
                new { EmployeeID = 2, StartTime = start.AddHours(9), Title = "other employee" },
                new { EmployeeID = 3, StartTime = start.AddDays(7), Title = "next week" },
                new { EmployeeID = 3, StartTime = start.AddDays(6).AddHours(23), Title = "mine too" }
            };
            var entries = Entries(3, week, given).Ok();
            // The two kept entries must come back in the order they were given.
            Assert.Equal(new[] { "mine", "mine too" }, entries.Select(e => (string)e["Title"]));
        }

        [Theory]
        [InlineData(1, "2024-01-05", HttpStatusCode.InternalServerError, "Working Week is inappropriate")]
        [InlineData(1, "", HttpStatusCode.InternalServerError, "Select a Working Week")]
        [InlineData(0, "1/5/2024", HttpStatusCode.NotFound, "EmployeeId should not be less than equal to 0.")]
        public void ScheduleEntriesNeedAnEmployeeAndAWeekInMonthDayYear(int employeeId, string week, HttpStatusCode status, string message)
        {
            var answer = Entries(employeeId, week, new object[0]).Is(status);
            // 500 answers carry the exception text in ExceptionMessage, because Api turns on full
            // error detail; other refusals carry only Message.
            Assert.Equal(message, (string)(answer.Json["ExceptionMessage"] ?? answer.Json["Message"]));
        }

        [Fact]
        public void ThreeWeekListStartsWithTheWeekHoldingTheDate()
        {
            // 2026-03-04 is a Wednesday. Weeks run Friday to Thursday, so the list starts on the
            // Friday before, 2/27/2026, and steps seven days at a time.
            var weeks = Api.Get("api/EmployeePortal/GetThreeWeekList?ScheduleStart=2026-03-04").Ok();
            Assert.Equal(new[] { "2/27/2026", "3/6/2026", "3/13/2026" }, weeks.Select(w => (string)w["Value"]));
            Assert.Equal("2/27/2026 - 3/5/2026", (string)weeks[0]["Text"]);
            // A ScheduleStart that is not a date fails binding with 400.
            Api.Get("api/EmployeePortal/GetThreeWeekList?ScheduleStart=week1").Is(HttpStatusCode.BadRequest);
        }

        [Fact]
        public void EmployeeImageShowsThePhotoStoredForTheEmployee()
        {
            var name = "photo" + Tag() + ".gif";
            const string gif = "R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==";
            // Stores the base64 image for employee 4 under a fresh name, so the read below can
            // only match this write.
            Api.Put("api/employee/image/4", new { ConvertedImage = gif, ContentType = "image/gif", FileName = name }).Ok();
            var image = Api.Get("api/EmployeePortal/GetEmployeeImage/4").Ok();
            Assert.Equal(name, (string)image["FileName"]);
            Assert.NotEmpty(Convert.FromBase64String((string)image["ConvertedImage"]));
            // Id 0 and an id taken to be absent (99999) both answer 404 rather than an empty
            // image.
            Api.Get("api/EmployeePortal/GetEmployeeImage/0").Is(HttpStatusCode.NotFound);
            Api.Get("api/EmployeePortal/GetEmployeeImage/99999").Is(HttpStatusCode.NotFound);
        }

        [Fact]
        public void SubmittedApplicationIsReadBackWithAllItsParts()
        {
            var last = "Lind" + Tag();
            // Single parts are sent as objects and the repeating parts (employment histories,
            // references) as arrays, matching the shape they come back in.
            var id = Submit(new
            {
                FirstName = "Maya", LastName = last, BirthDay = "2001-04-05", Zip = 23510, Phone = 7575550100, IsFelony = true, FelonyFile = "maya.txt", Status = "New",
                CRFAuthorizations = new { Signature = "Maya " + last, DOB = "2001-04-05" },
                CRFAvailabilities = new { IsAvailWeekends = true, Desire = "Full season" },
                CRFEducations = new { HSName = "Granby High", HSIsGraduate = "Yes" },
                CRFEmploymentHistories = new object[] { new { CompanyName = "Harbor Diner", PayRate = 12.5, MayContactPE = true }, new { CompanyName = "Bay Books" } },
                CRFJobPreferences = new { Preference1 = "Kitchen", Kitchen = 1 },
                CRFMilitaryServices = new { IsUSMilitary = true, Branch = "Navy" },
                CRFReferenceLists = new object[] { new { Name = "Ruth Ames", RefType = "Professional" }, new { Name = "Sam Ortiz", RefType = "Personal" } }
            }, last);
            var crf = Api.Get("api/EmployeePortal/CRF/" + id).Ok();
            Assert.Equal("Maya", (string)crf["FirstName"]);
            Assert.Equal(new DateTime(2001, 4, 5), (DateTime)crf["BirthDay"]);
            // The phone number doesn't fit an int, so it is read back as a long.
            Assert.Equal(7575550100, (long)crf["Phone"]);
            Assert.Equal("maya.txt", (string)crf["FelonyFile"]);
            Assert.Equal("Maya " + last, (string)crf["CRFAuthorizations"]["Signature"]);
            Assert.Equal("Full season", (string)crf["CRFAvailabilities"]["Desire"]);
            Assert.Equal("Granby High", (string)crf["CRFEducations"]["HSName"]);
            Assert.Equal(new[] { "Harbor Diner", "Bay Books" }, crf["CRFEmploymentHistories"].Select(h => (string)h["CompanyName"]));
            Assert.Equal(12.5m, (decimal)crf["CRFEmploymentHistories"][0]["PayRate"]);
            Assert.Equal("Kitchen", (string)crf["CRFJobPreferences"]["Preference1"]);
            Assert.Equal("Navy", (string)crf["CRFMilitaryServices"]["Branch"]);
            Assert.Equal(new[] { "Ruth Ames", "Sam Ortiz" }, crf["CRFReferenceLists"].Select(r => (string)r["Name"]));
            // Each one-to-one part must carry the new application's id as its CRFId.
            Assert.All(new[] { "CRFAuthorizations", "CRFEducations", "CRFMilitaryServices" }, p => Assert.Equal(id, (int)crf[p]["CRFId"]));
        }

        [Fact]
        public void ApplicationWithoutPartsIsStoredWithNoneOfThem()
        {
            var last = "Brandt" + Tag();
            // An application sent with no parts stores none: the single part reads null and the
            // list parts read as empty arrays.
            var crf = Api.Get("api/EmployeePortal/CRF/" + Submit(new { FirstName = "Theo", LastName = last, BelowOr18Years = true }, last)).Ok();
            Assert.True((bool)crf["BelowOr18Years"]);
            Assert.Equal(JTokenType.Null, crf["CRFEducations"].Type);
            Assert.Empty(crf["CRFEmploymentHistories"]);
            Assert.Empty(crf["CRFNoteList"]);
        }

        [Fact]
        public void ApplicationListNeedsATokenAndListsTheApplicationsInOrder()
        {
            var tag = Tag();
            int first = Submit(new { FirstName = "A", LastName = "One" + tag }, "One" + tag), second = Submit(new { FirstName = "B", LastName = "Two" + tag }, "Two" + tag);
            // The whole list must already be sorted by Id, and the two submits must show up in the
            // order they were made.
            var ids = Api.Get("api/EmployeePortal/CRF").Is(HttpStatusCode.Created).Json.Select(c => (int)c["Id"]).ToList();
            Assert.Equal(ids.OrderBy(i => i), ids);
            Assert.True(ids.IndexOf(first) < ids.IndexOf(second));
            Anonymous(HttpMethod.Get, "api/EmployeePortal/CRF", null).Is(HttpStatusCode.Unauthorized);
            // An unknown id answers 200 with a JSON null body, not 404.
            Assert.Equal(JTokenType.Null, Api.Get("api/EmployeePortal/CRF/0").Ok().Type);
        }

        [Fact]
        public void StatusUpdateRecordsANoteAndAnswersTheNotesNewestFirst()
        {
            var last = "Vance" + Tag();
            var id = Submit(new { FirstName = "Nora", LastName = last, Status = "New" }, last);
            // Each status change stores its note. The second answer returns all notes newest
            // first, each with its status as Value.
            Api.Put("api/EmployeePortal/CRF", new { Id = id, Status = "1st Round", Note = "Phone screen" }).Is(HttpStatusCode.Created);
            var answer = Api.Put("api/EmployeePortal/CRF", new { Id = id, Status = "2nd Round", Note = "Meet the manager" }).Is(HttpStatusCode.Created).Json;
            Assert.Equal("Status updated successfully", (string)answer["message"]);
            Assert.Equal(new[] { "2nd Round", "1st Round" }, answer["data"].Select(n => (string)n["Value"]));
            Assert.Equal("Meet the manager", (string)answer["data"][0]["Note"]);
            var crf = Api.Get("api/EmployeePortal/CRF/" + id).Ok();
            Assert.Equal("2nd Round", (string)crf["Status"]);
            Assert.Equal(2, crf["CRFNoteList"].Count());
        }

        [Fact]
        public void StatusUpdateOfAnUnknownApplicationIsRefused()
        {
            // Id 0 matches no application, and the refusal body is a bare JSON string.
            Assert.Equal("Error occured", (string)Api.Put("api/EmployeePortal/CRF", new { Id = 0, Status = "x" }).Is(HttpStatusCode.BadRequest).Json);
        }
    }
}
