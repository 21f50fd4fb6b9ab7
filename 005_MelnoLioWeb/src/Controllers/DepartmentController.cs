/*
 * Exposes department data over Web API: each action checks its route or body arguments, then hands
 * one DepartmentService call to the inherited Execute helper and wraps the result in a 200 OK. The
 * constructor builds the whole service chain by hand for each controller instance, and one
 * HRMSEntities context is shared by the template, email and department repositories. Argument
 * checks throw before Execute is entered, so however Execute treats errors does not apply to them.
 */
using MelnoLio.Abstraction.Department;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using System.Collections.Generic;
using System.Net;
using System.Web.Http;

namespace MelnoLio.Web.Controllers
{
    [JwtAuthentication]
    public class DepartmentController : BaseController
    {
        /// <summary>
        /// Built once in the constructor and used by every action; it reaches the database only
        /// through the context created there.
        /// </summary>
        private readonly DepartmentService _departmentService;
        public DepartmentController()
        {
            // Web API creates a new controller for each request, so this context lives for one
            // request; the same instance is handed to all three repositories.
            HRMSEntities dbContext = new HRMSEntities();
            TemplateRepository templateRepository = new TemplateRepository(dbContext);
            TemplateService templateService = new TemplateService(templateRepository);
            EmailRepository emailRepository = new EmailRepository(dbContext);
            // EmailService needs the template service, and the department repository needs the
            // email service, so these lines must run in this order.
            EmailService emailService = new EmailService(templateService, emailRepository);

            DepartmentRepository repo = new DepartmentRepository(dbContext, emailService);
            _departmentService = new DepartmentService(repo);
        }

        #region Api

        [HttpGet]
        public IHttpActionResult GetDepartments()
        {
            return Execute(() =>
            {
                return Ok(_departmentService.GetDepartments());
            });
        }

        /// <summary>
        /// Has no verb attribute, so Web API infers GET from the Get prefix of the method name.
        /// </summary>
        public IHttpActionResult GetDepartmentById(int id)
        {
            return Execute(() =>
            {
                return Ok(_departmentService.GetDepartmentById(id));
            });
        }

        [Route("api/department/user/{userId}")]
        public IHttpActionResult GetDepartmentByUserId(int userId)
        {
            // Zero or negative ids are refused here; for example userId 0 throws
            // KeyNotFoundException before any service call.
            if (userId <= 0)
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            return Execute(() =>
            {
                return Ok(_departmentService.GetDepartmentByUserId(userId));
            });
        }

        [HttpGet]
        [Route("api/department/code/{adpcode}")]
        public IHttpActionResult GetDepartmentByADPCode(string adpcode)
        {
            // Only a null or empty code is refused with a 400; a whitespace code such as " "
            // passes through to the service.
            if (string.IsNullOrEmpty(adpcode))
                throw new HttpResponseException(HttpStatusCode.BadRequest);
            return Execute(() =>
            {
                return Ok(_departmentService.GetDepartmentByADPCode(adpcode));
            });
        }

        [HttpPost]
        public IHttpActionResult AddDepartment([FromBody]Abstraction.Department.Department department)
        {
            if (department == null)
                throw new KeyNotFoundException("Department should not be null.");

            return Execute(() =>
            {
                return Ok(_departmentService.AddDepartment(department));
            });
        }

        [HttpPut]
        public IHttpActionResult UpdateDepartment(int id, [FromBody]Abstraction.Department.Department department)
        {
            // The body is checked before the id, so a request with both a null body and id 0
            // reports the body message.
            if (department == null)
                throw new KeyNotFoundException("Department should not be null.");
            if (id <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            return Execute(() =>
            {
                return Ok(_departmentService.UpdateDepartment(id, department));
            });
        }

        [HttpDelete]
        public IHttpActionResult DeleteDepartment(int id)
        {
            if (id <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");

            return Execute(() =>
            {
                return Ok(_departmentService.DeleteDepartment(id));
            });
        }

        [HttpGet]
        [Route("api/department/service")]
        public IHttpActionResult ADPService()
        {
            return Execute(() =>
            {
                return Ok(_departmentService.AdpService());
            });
        }
        [HttpGet]
        [Route("api/department/lastsync")]
        public IHttpActionResult LastDepartmentSync()
        {
            return Execute(() =>
            {
                return Ok(_departmentService.LastDepartmentSync());
            });
        }

        [HttpGet]
        [Route("api/department/Directors")]
        public IHttpActionResult GetDirectors()
        {
            return Execute(() =>
            {
                return Ok(_departmentService.GetDirectors());
            });
        }

        #endregion Api
    }
}
