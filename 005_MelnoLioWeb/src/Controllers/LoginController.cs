/*
 * Handles login and forgot-password requests through UserService, which sits on a user repository
 * sharing one HRMSEntities context with the email chain. Unlike the other API controllers here, it
 * carries no JwtAuthentication attribute.
 */
using MelnoLio.Abstraction.UserManagement;
using MelnoLio.Repository;
using System;
using System.Web.Http;

namespace MelnoLio.Web.Controllers
{
    public class LoginController : BaseController
    {
        private readonly UserService _userService;
        public LoginController()
        {
            HRMSEntities dbContext = new HRMSEntities();
            TemplateRepository templateRepository = new TemplateRepository(dbContext);
            TemplateService templateService = new TemplateService(templateRepository);
            EmailRepository emailRepository = new EmailRepository(dbContext);
            EmailService emailService = new EmailService(templateService, emailRepository);
            UserRepository repo = new UserRepository(dbContext, emailService);
            _userService = new UserService(repo);
        }

        [HttpPost]
        [Route("api/Login/login")]
        public IHttpActionResult LoginUser([FromBody]Abstraction.UserManagement.User user)
        {
            // Both fields must be non-empty, or a plain Exception is thrown before Execute runs;
            // the body itself is read without a null check.
            if (string.IsNullOrEmpty(user.UserName))
                throw new Exception("Username cannot be null or empty.");
            if (string.IsNullOrEmpty(user.Password))
                throw new Exception("Password cannot be null or empty.");
            return Execute(() =>
            {
                return Ok(_userService.Login(user));
            });
        }

        [HttpGet]
        [Route("api/User/ForgotPassword")]
        public IHttpActionResult SendMailOnForgotPassword(string username)
        {
            if (string.IsNullOrEmpty(username))
                throw new ArgumentNullException("Pass valid username");
            return Execute(() =>
            {
                return Ok(_userService.SendMailOnForgotPassword(username));
            });
        }
    }
}
