/*
 * Exposes schedule template management over HTTP. It lists, adds, updates and deletes templates,
 * filters them by year and department, copies a year's templates for chosen departments, and reads
 * the distinct years. Each action passes its call to one ScheduleTemplateService through
 * BaseController.Execute. Some actions check ids, a null body or the department list first and
 * throw before the service is reached.
 */
using MelnoLio.Abstraction.ScheduleTemplate;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace MelnoLio.Web.Controllers
{
    [JwtAuthentication]
    public class ScheduleTemplateController : BaseController
    {
        private readonly ScheduleTemplateService _templateService;
        public ScheduleTemplateController()
        {
            // The repository takes only the context; no email services are composed here, unlike
            // the other controllers.
            var dbContext = new HRMSEntities();
            var scheduleTemplateRepository = new ScheduleTemplateRepository(dbContext);
            _templateService = new ScheduleTemplateService(scheduleTemplateRepository);
        }

        /// <summary>
        /// No Route attribute, so this action and the other attribute-less ones get their URLs from
        /// the application's route table, not from this class.
        /// </summary>
        [HttpGet]        
        public IHttpActionResult GetScheduleTemplates()
        {
            return Execute(() => Ok(_templateService.GetScheduleTemplates()));
        }

        [HttpGet]     
        [Route("api/ScheduleTemplate/year")]
        public IHttpActionResult GetScheduleTemplatesByYear(int year, string departmentIds)
        {
            // departmentIds arrives as one string and is passed through unparsed; neither argument
            // is checked.
            return Execute(() => Ok(_templateService.GetScheduleTemplatesByYear(year, departmentIds)));
        }

        [HttpPost]        
        public IHttpActionResult AddScheduleTemplate([FromBody]Abstraction.ScheduleTemplate.ScheduleTemplate template)
        {
            // A null body throws before Execute, so the service never sees a null template.
            if (template == null)
            {
                throw new KeyNotFoundException("ScheduleTemplate should not be null.");
            }

            return Execute(() => Ok(_templateService.AddScheduleTemplate(template)));
        }

        /// <summary>
        /// Has no verb attribute; Web API then matches it to GET by its "Get" name prefix.
        /// </summary>
        public IHttpActionResult GetScheduleTemplateById(int id)
        {
            if (id <= 0)
            {
                throw new KeyNotFoundException("ScheduleTemplateId should not be less than equal to 0.");
            }

            return Execute(() => Ok(_templateService.GetScheduleTemplateById(id)));
        }

        [HttpPut]        
        public IHttpActionResult UpdateScheduleTemplate(int id, [FromBody] Abstraction.ScheduleTemplate.ScheduleTemplate template)
        {
            // The body check runs before the id check, so a null body with id 0 reports the body.
            if (template == null)
            {
                throw new KeyNotFoundException("Schedule Template should not be null.");
            }

            if (id <= 0)
            {
                throw new KeyNotFoundException("ScheduleTemplateId should not be less than equal to 0.");
            }

            return Execute(() => Ok(_templateService.UpdateScheduleTemplate(id, template)));
        }

        [HttpDelete]        
        public IHttpActionResult DeleteTemplate(int id)
        {
            // Deletion is keyed only by id, which must be positive.
            if (id <= 0)
            {
                throw new KeyNotFoundException("Schedule Template Id should not be less than equal to 0.");
            }

            return Execute(() => Ok(_templateService.DeleteTemplate(id)));
        }

        [HttpGet]        
        [Route("api/ScheduleTemplate/copy")]
        public IHttpActionResult CopyTemplates(int year, string departmentIds)
        {
            // Year must be positive and departmentIds non-empty. A whitespace-only string still
            // passes, since only null and empty are refused.
            if (year <= 0)
            {
                throw new KeyNotFoundException("Year should not be less than equal to 0.");
            }

            if (string.IsNullOrEmpty(departmentIds))
            {
                throw new Exception("Select at leat one department to copy templates");
            }

            return Execute(() => Ok(_templateService.CopyTemplates(year, departmentIds)));
        }

        [HttpGet]        
        [Route("api/ScheduleTemplate/search")]
        public IHttpActionResult GetTemplatesByYearAndDepartments(int year, string departmentIds)
        {
            // Same arguments as the copy route but unchecked, so year 0 or a null list reaches the
            // service.
            return Execute(() => Ok(_templateService.GetTemplatesByYearAndDepartments(year, departmentIds)));
        }

        [HttpGet]        
        [Route("api/ScheduleTemplate/Years")]
        public IHttpActionResult GetDistinctYears()
        {
            return Execute(() => Ok(_templateService.GetDistinctYears()));
        }

        [HttpGet]
        [Route("api/ScheduleTemplate/DepartmentsForCopyTemplates/{year}")]
        public IHttpActionResult GetDepartmentsForCopyTemplates(int year)
        {
            // year comes from the route segment and is not range-checked here.
            return Execute(() => Ok(_templateService.GetDepartmentsForCopyTemplates(year)));
        }

        [HttpGet]
        [Route("api/ScheduleTemplate/GetTemplatesByDepartment/{selectedDepartment}")]
        public IHttpActionResult GetTemplatesByDepartment(int selectedDepartment)
        {
            // selectedDepartment is bound from the route and passed on without a check against 0.
            return Execute(() => Ok(_templateService.GetTemplatesByDepartment(selectedDepartment)));
        }

        [HttpGet]
        [Route("api/ScheduleTemplate/GetTemplatesByDepartmentAndWorkingWeek")]
        public IHttpActionResult GetTemplatesByDepartmentAndWorkingWeek(int selectedDepartment, string selectedWeek, bool isApproved)
        {
            // selectedWeek is a string, and isApproved is passed through to choose between
            // approved and proposed data in the service.
            return Execute(() => Ok(_templateService.GetTemplatesByDepartmentAndWorkingWeek(selectedDepartment, selectedWeek, isApproved)));
        }
    }
}
