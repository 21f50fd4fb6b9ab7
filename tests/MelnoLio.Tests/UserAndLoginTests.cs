/*
 * Covers sign-in, forgotten password, user, role and rights routes over HTTP, with some setup and
 * checks done directly through the HRMSEntities database context. Users and roles get random
 * eight-character tags so their names don't collide, and AddRole finds each new role's id by name
 * in the role list. Login and WithToken use the anonymous client, so only the credentials or
 * bearer token they send decide access. Refused fixes the shape of the refusals checked here:
 * status 404 with an exact JSON Message.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using MelnoLio.Repository;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// Sign in, forgotten password, users, roles and rights (LoginController, UserController).
    /// </summary>
    public class UserAndLoginTests
    {
        /// <summary>
        /// Eight hex characters of a new Guid, used as a name suffix.
        /// </summary>
        private static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 8);

        private static object UserBody(int id, string name, string password, int[] roles, int[] departments, string email = null) => new
        {
            UserID = id, UserName = name, Password = password, FirstName = "First" + name, LastName = "Last",
            Email = email ?? name + "@x.local",
            RoleTypes = roles.Select(r => new { RoleId = r }),
            UserDepartments = departments.Select(d => new { DepartmentId = d })
        };

        /// <summary>
        /// Every user added this way belongs to department 1 only.
        /// </summary>
        private static int AddUser(string name, string password, params int[] roles) =>
            (int)Api.Post("api/User", UserBody(0, name, password, roles, new[] { 1 })).Ok()["UserID"];

        /// <summary>AddRole answers the role as sent (RoleId 0), so the new id is read from the list.</summary>
        private static int AddRole(string name, bool active)
        {
            Api.Post("api/Role", new { RoleName = name, IsActive = active }).Ok();
            return (int)Api.Get("api/Role").Ok().Single(r => (string)r["RoleName"] == name)["RoleId"];
        }

        private static Answer Login(string name, string password) =>
            Api.Send(Api.Instance.Anonymous, HttpMethod.Post, "api/Login/login", new { UserName = name, Password = password });

        /// <summary>
        /// Sends a GET with a bearer header on the anonymous client, so the token alone authorizes
        /// it; it blocks on .Result and wraps the status, raw bytes and response in an Answer.
        /// </summary>
        private static Answer WithToken(string token, string url)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var response = Api.Instance.Anonymous.SendAsync(request).Result;
            return new Answer(response.StatusCode, response.Content.ReadAsByteArrayAsync().Result, response);
        }

        private static void Refused(Answer answer, string message)
        {
            answer.Is(HttpStatusCode.NotFound);
            Assert.Equal(message, (string)answer.Json["Message"]);
        }

        [Fact]
        public void LoginGivesATokenThatOpensProtectedRoutes()
        {
            var name = "li" + Tag();
            var id = AddUser(name, "pw", 2);
            // The upper-cased name with a trailing space still signs in and returns the stored
            // lower-case name, so name matching ignores case and trailing space.
            var user = Login(name.ToUpper() + " ", "pw").Ok();
            Assert.Equal(id, (int)user["UserID"]);
            Assert.Equal(name, (string)user["UserName"]);

            // The token opens the user route, and the read shows LastLoginDate set by the login.
            Assert.NotNull(WithToken((string)user["Token"], "api/User/" + id).Ok()["LastLoginDate"].ToObject<DateTime?>());
        }

        [Fact]
        public void LoginRefusesWrongPasswordUnknownOrInactiveUserAndInactiveRole()
        {
            var name = "lr" + Tag();
            var id = AddUser(name, "pw", 2);
            // The password comparison is case-sensitive: "PW" is refused where "pw" works.
            Refused(Login(name, "PW"), "Invalid Password.");
            Refused(Login("nobody" + Tag(), "pw"), "Username/Password you entered is not valid.");

            var offName = "lo" + Tag();
            AddUser(offName, "pw", AddRole("Off" + Tag(), false));
            // A user whose only role is inactive is refused even with the right password.
            Refused(Login(offName, "pw"), "User Role is Inactive.");

            Api.Delete("api/User/" + id).Ok();
            // Once deleted, the user gets the same message as an unknown name.
            Refused(Login(name, "pw"), "Username/Password you entered is not valid.");
        }

        [Fact]
        public void ForgotPasswordQueuesTheMailWithTheUsersPassword()
        {
            var name = "fp" + Tag();
            AddUser(name, "secret-" + name, 2);
            // Works without a token and accepts the upper-cased name; the mail goes to EmailQueues
            // as Pending, with the plain password and full name in its body.
            Assert.True((bool)Api.Send(Api.Instance.Anonymous, HttpMethod.Get, "api/User/ForgotPassword?username=" + name.ToUpper(), null).Ok());
            using (var db = new HRMSEntities())
            {
                var mail = db.EmailQueues.Single(q => q.Recipients == name + "@x.local");
                Assert.Equal("Pending", mail.Status);
                Assert.Contains("secret-" + name, mail.Body);
                Assert.Contains("First" + name + " Last", mail.Body);
            }

            var unknown = Api.Send(Api.Instance.Anonymous, HttpMethod.Get, "api/User/ForgotPassword?username=nobody" + Tag(), null);
            Assert.Contains("No such user exist in a system", unknown.Text);
        }

        [Fact]
        public void UserIsAddedListedReadAndEdited()
        {
            var name = "ue" + Tag();
            var id = AddUser(name, "pw1", 2, 4);
            using (var db = new HRMSEntities())
            {
                // A director mapping added directly in the database shows up as
                // ChildAssociationCount 1 in the user list.
                db.DepartmentDirectorMappings.Add(new DepartmentDirectorMapping { DepartmentId = 2, UserId = id, IsPrimaryDirector = true });
                db.SaveChanges();
            }
            var listed = Api.Get("api/User").Ok().Single(u => (int)u["UserID"] == id);
            Assert.Equal(1, (int)listed["ChildAssociationCount"]);
            // The list returns the password exactly as it was stored.
            Assert.Equal("pw1", (string)listed["Password"]);

            var user = Api.Get("api/User/" + id).Ok();
            // Roles 2 and 4 and department 1 come from existing data under these names.
            Assert.Equal(new[] { "Director", "HR" }, user["RoleTypes"].Select(r => (string)r["RoleName"]).OrderBy(r => r));
            Assert.Equal(new[] { "Concessions" }, user["UserDepartments"].Select(d => (string)d["DepartmentName"]));

            // An edit replaces the roles with {5} and the departments with {2, 3}, clears the
            // user's director mappings, and changes the name and password used for sign-in.
            Api.Put("api/User", UserBody(id, name + "x", "pw2", new[] { 5 }, new[] { 2, 3 })).Ok();
            user = Api.Get("api/User/" + id).Ok();
            Assert.Equal(name + "x", (string)user["UserName"]);
            Assert.Equal("pw2", (string)user["Password"]);
            Assert.Equal(new[] { "Team Lead" }, user["RoleTypes"].Select(r => (string)r["RoleName"]));
            Assert.Equal(new[] { "Grounds", "Retail" }, user["UserDepartments"].Select(d => (string)d["DepartmentName"]).OrderBy(d => d));
            using (var db = new HRMSEntities())
                Assert.False(db.DepartmentDirectorMappings.Any(m => m.UserId == id));
            Login(name + "x", "pw2").Ok();
        }

        [Theory]
        [InlineData("", "a@x.local", "Username is mandatory")]
        [InlineData("abcdefghijklmnopqrstu", "a@x.local", "Username length should be between 1 and 20 characters")]
        [InlineData("uv", "not-a-mail", "Not a valid email address")]
        public void UserWithBadFieldsIsRefused(string name, string email, string message)
        {
            // For the "uv" row the name gets a tag, so the email is the only bad field; in the
            // other rows the name itself is the bad field.
            var answer = Api.Post("api/User", UserBody(0, name == "uv" ? name + Tag() : name, "pw", new[] { 2 }, new int[0], email));
            answer.Is(HttpStatusCode.BadRequest);
            Assert.Contains(message, answer.Text);
        }

        [Fact]
        public void SameUserNameIsRefused()
        {
            var name = "ud" + Tag();
            AddUser(name, "pw", 2);
            // The duplicate check ignores case and a leading space.
            var answer = Api.Post("api/User", UserBody(0, " " + name.ToUpper(), "pw", new[] { 2 }, new int[0], "b@x.local"));
            answer.Is(HttpStatusCode.BadRequest);
            Assert.Contains("Username already exist in a system", answer.Text);
        }

        [Fact]
        public void DeleteDeactivatesTheUserAndDropsDirectorMappings()
        {
            var id = AddUser("dd" + Tag(), "pw", 4);
            using (var db = new HRMSEntities())
            {
                db.DepartmentDirectorMappings.Add(new DepartmentDirectorMapping { DepartmentId = 1, UserId = id, IsPrimaryDirector = false });
                db.SaveChanges();
            }
            Assert.True((bool)Api.Delete("api/User/" + id).Ok());
            // The deleted user drops out of the list, but its row stays with IsActive false, and
            // its director mappings are removed.
            Assert.DoesNotContain(Api.Get("api/User").Ok(), u => (int)u["UserID"] == id);
            using (var db = new HRMSEntities())
            {
                Assert.False(db.Users.Find(id).IsActive);
                Assert.False(db.DepartmentDirectorMappings.Any(m => m.UserId == id));
            }
            // An unknown id is refused with 404 and this exact message.
            Refused(Api.Delete("api/User/999999"), "No such user found in a system");
        }

        [Fact]
        public void RoleIsAddedReadAndEdited()
        {
            var name = "Role " + Tag();
            var id = AddRole(name, true);
            // Role names are also compared ignoring case and a trailing space.
            var duplicate = Api.Post("api/Role", new { RoleName = name.ToUpper() + " ", IsActive = true });
            duplicate.Is(HttpStatusCode.BadRequest);
            Assert.Contains("RoleName already exist in a system", duplicate.Text);

            Assert.Equal(name, (string)Api.Get("api/Role/id?id=" + id).Ok()["RoleName"]);
            // The same Put can deactivate a role, and it stamps UpdatedOn.
            Api.Put("api/Role", new { RoleId = id, RoleName = name + " b", IsActive = false }).Ok();
            var role = Api.Get("api/Role/id?id=" + id).Ok();
            Assert.Equal(name + " b", (string)role["RoleName"]);
            Assert.False((bool)role["IsActive"]);
            Assert.NotNull(role["UpdatedOn"].ToObject<DateTime?>());
        }

        [Fact]
        public void RoleRightsAreSetToExactlyTheListedOnes()
        {
            var id = AddRole("Rights " + Tag(), true);
            Func<int[]> rights = () => Api.Get("api/Rights/id?id=" + id).Ok().Select(r => (int)r["RightId"]).ToArray();
            // The body is a comma list of right ids that replaces the role's rights; they read
            // back in ascending order (7,1,2 gives 1,2,7).
            Assert.True((bool)Api.Put("api/Rights/role/" + id, "7,1,2").Ok());
            Assert.Equal(new[] { 1, 2, 7 }, rights());
            // A trailing comma is ignored, and an empty body clears every right.
            Api.Put("api/Rights/role/" + id, "2,3,").Ok();
            Assert.Equal(new[] { 2, 3 }, rights());
            Api.Put("api/Rights/role/" + id, "").Ok();
            Assert.Empty(rights());
            // The full rights list holds 15 entries.
            Assert.Equal(15, Api.Get("api/Rights").Ok().Count());
            Refused(Api.Get("api/Rights/id?id=0"), "RoleId should not be less than equal to 0.");
        }

        [Fact]
        public void UserRoleRightsAndPermissionsFollowTheUsersRole()
        {
            var role = AddRole("Perm " + Tag(), true);
            Api.Put("api/Rights/role/" + role, "10,9").Ok();
            var id = AddUser("pr" + Tag(), "pw", role);

            var permissions = Api.Get("api/UserRoleRights/id?id=" + id).Ok();
            Assert.Equal(role, (int)permissions["RoleId"]);
            // The names of the role's rights come back joined with ", " in a single field.
            Assert.Equal("Issue, Punch Manager", (string)permissions["RightName"]);

            // Only the names the user holds come back, lower-cased and without spaces, so
            // "PunchManager" matches the right "Punch Manager" and Department is dropped; an empty
            // list is refused.
            var granted = Api.Post("api/UserRoleRights/CheckPermissions/" + id, "Department,Issue,PunchManager").Ok();
            Assert.Equal(new[] { "issue", "punchmanager" }, granted.Select(r => (string)r).OrderBy(r => r));
            Assert.Contains("Rights should not be null.", Api.Post("api/UserRoleRights/CheckPermissions/" + id, "").Text);
        }
    }
}
