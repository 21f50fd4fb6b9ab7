/*
 * Exposes labor-law checks and punch-in and punch-out mail notifications for a posted employee
 * record over Web API. Each action rejects a null body with ArgumentNullException before entering
 * the inherited Execute helper, then calls LaborLawsService with the server's current local time.
 * The repository receives an email service built on the same HRMSEntities context as the template
 * and email repositories.
 */
using MelnoLio.Abstraction.Employee;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using System;
using System.Web.Http;

namespace MelnoLio.Web.Controllers
{
    [JwtAuthentication]
    public class LaborLawsController : BaseController
    {
        private readonly LaborLawsService _laborService;
        public LaborLawsController()
        {
            HRMSEntities dbContext = new HRMSEntities();

            TemplateRepository templateRepository = new TemplateRepository(dbContext);
            TemplateService templateService = new TemplateService(templateRepository);
            EmailRepository emailRepository = new EmailRepository(dbContext);
            EmailService emailService = new EmailService(templateService, emailRepository);
            // The template service feeds the email service, which the repository needs, so the
            // construction order matters here.
            LaborLawsRepository repo = new LaborLawsRepository(dbContext, emailService);
            _laborService = new LaborLawsService(repo);
        }

        #region Api

        [HttpPost]
        [Route("api/LaborLaws/ProcessPuchInMailNotifications")]
        public IHttpActionResult ProcessPuchInMailNotifications([FromBody]Abstraction.Employee.Employee e, int userid, int deptid)
        {
            if (e == null)
                throw new ArgumentNullException("e", "Employee Details should not be null.");
            return Execute(() =>
            {
                // DateTime.Now is read on the server at call time, so the punch moment is the
                // server's local clock, not a value sent by the client.
                return Ok(_laborService.ProcessPuchInMailNotifications(e, DateTime.Now, userid, deptid));
            });
        }

        [HttpPost]
        [Route("api/LaborLaws/ProcessPuchOutMailNotifications")]
        public IHttpActionResult ProcessPuchOutMailNotifications([FromBody]Abstraction.Employee.Employee e)
        {
            if (e == null)
                throw new ArgumentNullException("e", "Employee Details should not be null.");
            return Execute(() =>
            {
                // Punch-out takes no user or department ids, unlike punch-in; only the employee
                // and the current time reach the service.
                return Ok(_laborService.ProcessPuchOutMailNotifications(e, DateTime.Now));
            });
        }

        [HttpPost]
        [Route("api/LaborLaws/ValidatePunchIn")]
        public IHttpActionResult ValidatePunchIn([FromBody]Abstraction.Employee.Employee e, int userid, int deptid)
        {
            if (e == null)
                throw new ArgumentNullException("e", "Employee Details should not be null.");
            return Execute(() =>
            {
                return Ok(_laborService.ValidatePunchIn(e, DateTime.Now, userid, deptid));
            });
        }

        [HttpPost]
        [Route("api/LaborLaws/ValidatePunchOut")]
        public IHttpActionResult ValidatePunchOut([FromBody]Abstraction.Employee.Employee e)
        {
            if (e == null)
                throw new ArgumentNullException("e", "Employee Details should not be null.");
            return Execute(() =>
            {
                return Ok(_laborService.ValidatePunchOut(e, DateTime.Now));
            });
        }

        [HttpPost]
        [Route("api/LaborLaws/IsSalariedEmployee")]
        public IHttpActionResult IsSalariedEmployee([FromBody]Abstraction.Employee.Employee e)
        {
            if (e == null)
                throw new ArgumentNullException("e", "Employee Details should not be null.");
            return Execute(() =>
            {
                // The only action here that passes no timestamp to the service.
                return Ok(_laborService.IsSalariedEmployee(e));
            });
        }
        #endregion Api
    }
}
