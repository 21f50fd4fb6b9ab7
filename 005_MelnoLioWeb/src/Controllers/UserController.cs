/*
 * Exposes user, role and rights administration over HTTP. It adds, edits, lists and deletes users,
 * manages roles, and reads all rights or the rights of one role. It also updates which rights
 * belong to a role and checks a user's permissions. Every call goes to one UserService through
 * BaseController.Execute. That service sits on a user repository which also receives an email
 * service, with both sharing one HRMSEntities context built per controller instance.
 */
using MelnoLio.Abstraction.UserManagement;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;

namespace MelnoLio.Web.Controllers
{
    [JwtAuthentication]
    public class UserController : BaseController
    {
        private readonly UserService _userService;
        public UserController()
        {
            var dbContext = new HRMSEntities();
            var templateRepository = new TemplateRepository(dbContext);
            var iTemplateService = new TemplateService(templateRepository);
            var emailRepository = new EmailRepository(dbContext);
            var emailService = new EmailService(iTemplateService, emailRepository);
            // UserRepository takes the email service, so that service is composed first from
            // template and email repositories over the same context.
            var userRepository = new UserRepository(dbContext, emailService);
            _userService = new UserService(userRepository);
        }
        
        /// <summary>
        /// The user actions without a Route attribute get their URLs from the application's route
        /// table.
        /// </summary>
        [HttpPost]        
        public IHttpActionResult AddUser([FromBody] Abstraction.UserManagement.User user)
        {
            if (user == null)
            {
                throw new KeyNotFoundException("User object should not be null.");
            }

            return Execute(() => Ok(_userService.AddUser(user)));
        }
                        
        [HttpPut]        
        public IHttpActionResult EditUser([FromBody] Abstraction.UserManagement.User user)
        {
            if (user == null)
            {
                throw new KeyNotFoundException("User object should not be null.");
            }

            return Execute(() => Ok(_userService.EditUser(user)));
        }
                        
        [HttpGet]        
        public IHttpActionResult GetUsers()
        {
            return Execute(() => Ok(_userService.GetUsers()));
        }
                        
        [HttpDelete]        
        public IHttpActionResult DeleteUsers(int id)
        {
            // Ids of 0 or below throw before the service is called.
            if (id <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }

            return Execute(() => Ok(_userService.DeleteUsers(id)));
        }
        
        /// <summary>
        /// The path api/Role is shared by GET, POST and PUT; the verb attribute picks the action.
        /// </summary>
        [HttpGet]
        [Route("api/Role")]
        public IHttpActionResult GetRoles()
        {
            return Execute(() => Ok(_userService.GetRoles()));
        }

        [HttpGet]
        
        public IHttpActionResult GetUserById(int id)
        {
            if (id <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }

            return Execute(() => Ok(_userService.GetUserById(id)));
        }

        [HttpPost]
        [Route("api/Role")]
        public IHttpActionResult AddRole([FromBody]Abstraction.UserManagement.Role role)
        {
            if (role == null)
            {
                throw new KeyNotFoundException("Role object should not be null.");
            }

            return Execute(() => Ok(_userService.AddRole(role)));
        }

        [HttpPut]
        [Route("api/Role")]
        public IHttpActionResult EditRole([FromBody]Abstraction.UserManagement.Role role)
        {
            if (role == null)
            {
                throw new KeyNotFoundException("Role object should not be null.");
            }

            return Execute(() => Ok(_userService.EditRole(role)));
        }

        /// <summary>
        /// The segment "id" is literal text, not an {id} placeholder, so the id binds from the
        /// query string, e.g. api/Role/id?id=3.
        /// </summary>
        [HttpGet]
        [Route("api/Role/id")]
        public IHttpActionResult GetRoleById(int id)
        {
            if (id <= 0)
            {
                throw new KeyNotFoundException("RoleId should not be less than equal to 0.");
            }

            return Execute(() => Ok(_userService.GetRoleById(id)));
        }

        [HttpGet]
        [Route("api/Rights")]
        public IHttpActionResult GetRights()
        {
            return Execute(() => Ok(_userService.GetRights()));
        }

        [HttpGet]
        [Route("api/Rights/id")]
        public IHttpActionResult GetRolewiseRights(int id)
        {
            // Uses the same literal "id" segment, but unlike GetRoleById the id is not checked, so
            // 0 reaches the service.
            return Execute(() => Ok(_userService.GetRolewiseRights(id)));
        }

        /// <summary>
        /// Here {id} is a real placeholder: PUT api/Rights/role/4 binds id=4. rightIds is read from
        /// the body as one JSON string and passed as-is to UpdateRoleWiseRightsAssociation.
        /// </summary>
        [HttpPut]
        [Route("api/Rights/role/{id}")]
        public IHttpActionResult UpdateEmployeeDepartmentAssociation([FromBody]string rightIds, int id)
        {
            // Only id is checked; a null or empty rightIds string is passed on.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }

            return Execute(() => Ok(_userService.UpdateRoleWiseRightsAssociation(rightIds, id)));
        }

        [HttpGet]
        [Route("api/UserRoleRights/id")]
        public IHttpActionResult GetUserRoleRightsPermissions(int id)
        {
            // id again binds from the query string, because the route ends in the literal "id".
            if (id <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }

            return Execute(() => Ok(_userService.GetUserRoleRightsPermissions(id)));
        }

        [HttpPost]
        [Route("api/UserRoleRights/CheckPermissions/{userId}")]
        public IHttpActionResult CheckPermissions([FromBody]string allRights, int userId)
        {
            // userId is checked first, then allRights, which must be a non-empty string read from
            // the body.
            if (userId <= 0)
            {
                throw new KeyNotFoundException("User Id should not be less than equal to 0.");
            }

            if(string.IsNullOrEmpty(allRights))
            {
                throw new KeyNotFoundException("Rights should not be null.");
            }

            return Execute(() => Ok(_userService.CheckPermissions(allRights, userId)));
        }
    }
}
