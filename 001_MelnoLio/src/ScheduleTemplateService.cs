using System;
using System.Collections.Generic;
using MelnoLio.Abstraction.Department;
using MelnoLio.Abstraction.ScheduleTemplate;
using MelnoLio.Validator;

namespace MelnoLio
{
    /// <summary>
    /// This class contains methods for managing schedule templates
    /// </summary>
    public class ScheduleTemplateService : IScheduleTemplateService
    {
        /// <summary>
        /// Initialize instance of <see cref="IScheduleTemplateRepository"/> that holds all methods related to schedule template management
        /// </summary>
        private readonly IScheduleTemplateRepository _repository;

        /// <summary>
        /// This constructor initialises a instance. base on the parameter passed.
        /// </summary>
        /// <param name="repository"></param>
        public ScheduleTemplateService(IScheduleTemplateRepository repository)
        {

            // The repository is stored without a null check. A null here only shows up as a
            // NullReferenceException on the first call.
            _repository = repository;

        }

        /// <summary>
        /// A single validator is built once and shared by every instance. It has no per-call state,
        /// so it can be reused across requests.
        /// </summary>
        private static ScheduleTemplateValidator TemplateValidator { get; } = new ScheduleTemplateValidator();

        /// <summary>
        /// This method is used to add a new schedule templates
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        public IScheduleTemplate AddScheduleTemplate(IScheduleTemplate template)
        {
            // The null check has to come first. A null template would otherwise reach the
            // validator, which would throw its own ArgumentNullException.
            if (template == null)
                throw new ArgumentNullException(nameof(template), "ScheduleTemplate should not be null");

            // Any rule failure throws a ValidationException, so nothing is written unless every
            // rule passes.
            TemplateValidator.IsValid(template);

            return _repository.AddScheduleTemplate(template);
        }

        /// <summary>
        /// This method is used to get details of a schedule template
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IScheduleTemplate GetScheduleTemplateById(int id)
        {

            return _repository.GetScheduleTemplateById(id);
        }

        /// <summary>
        /// This method is used to get list of schedule templates by year
        /// </summary>
        /// <param name="year"></param>
        /// <param name="departmentIds"></param>
        /// <returns></returns>
        public List<IScheduleTemplate> GetScheduleTemplatesByYear(int year, string departmentIds)
        {
            return _repository.GetScheduleTemplatesByYear(year, departmentIds);
        }

        /// <summary>
        /// This method is used to get all the scheduling templates
        /// </summary>
        /// <returns></returns>
        public List<IScheduleTemplate> GetScheduleTemplates()
        {
            return _repository.GetScheduleTemplates();
        }

        /// <summary>
        /// This method is used to update details of a scheduling template
        /// </summary>
        /// <param name="id"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        public IScheduleTemplate UpdateScheduleTemplate(int id, IScheduleTemplate template)
        {
            // A non-positive id is reported as KeyNotFoundException, not ArgumentException.
            // Callers that map exceptions to responses see it as a missing record.
            if (id <= 0)
            {

                throw new KeyNotFoundException("ScheduleTemplateId should not be less than equal to 0.");
            }
            if (template == null)
                throw new ArgumentNullException(nameof(template), "ScheduleTemplate should not be null");

            // Validation runs only after both guards pass. A bad id is therefore reported before
            // any field errors.
            TemplateValidator.IsValid(template);

            return _repository.UpdateScheduleTemplate(id, template);
        }

        /// <summary>
        /// This method is used to delete a scheduling template
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteTemplate(int id)
        {
            // The same non-positive id guard as in the update, with the same exception type.
            if (id <= 0)
            {

                throw new KeyNotFoundException("ScheduleTemplateId should not be less than equal to 0.");
            }
            return _repository.DeleteTemplate(id);
        }

        /// <summary>
        /// This methos is used to copy templates from one year to another for selected department
        /// </summary>
        /// <param name="year"></param>
        /// <param name="departmentIds"></param>
        /// <returns></returns>
        public bool CopyTemplates(int year, string departmentIds)
        {
            // Year zero or below is rejected before the department list is checked. A call with
            // both wrong reports only the year.
            if (year <= 0)
            {

                throw new KeyNotFoundException("Year should not be less than equal to 0.");
            }
            // Null and empty are both refused. A whitespace-only string passes and goes on to the
            // repository.
            if (string.IsNullOrEmpty(departmentIds))
            {
                // This throws a plain Exception, so callers cannot catch it by a narrower type.
                throw new Exception("Select at leat one department to copy templates");
            }
            return _repository.CopyTemplates(year, departmentIds);
        }

        /// <summary>
        /// This method is used to get list of scheduling templates by department
        /// </summary>
        /// <param name="year"></param>
        /// <param name="departmentIds"></param>
        /// <returns></returns>
        public IEnumerable<IScheduleTemplate> GetTemplatesByYearAndDepartments(int year, string departmentIds)
        {
            // No checks are made here. Any year and department string, including null, go straight
            // to the repository.
            return _repository.GetTemplatesByYearAndDepartments(year, departmentIds);
        }

        /// <summary>
        /// This method is used to gets list of distinct years for dropdown
        /// </summary>
        /// <returns></returns>
        public List<int> GetDistinctYears()
        {
            return _repository.GetDistinctYears();
        }

        /// <summary>
        /// This method is used to get departments availble in a db for copy templates
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public IEnumerable<IDepartment> GetDepartmentsForCopyTemplates(int year)
        {
            return _repository.GetDepartmentsForCopyTemplates(year);
        }

        /// <summary>
        /// This method is used to get templates by department id for review page
        /// </summary>
        /// <param name="selectedDepartment"></param>
        /// <returns></returns>
        public IEnumerable<IScheduleTemplate> GetTemplatesByDepartment(int selectedDepartment)
        {
            return _repository.GetTemplatesByDepartment(selectedDepartment);
        }

        /// <summary>
        /// This method is use to get templates by department and working week for review page
        /// </summary>
        /// <param name="selectedDepartment"></param>
        /// <param name="selectedWeek"></param>
        /// <param name="isApproved"></param>
        /// <returns></returns>
        public IEnumerable<IScheduleTemplate> GetTemplatesByDepartmentAndWorkingWeek(int selectedDepartment, string selectedWeek, bool isApproved)
        {
            return _repository.GetTemplatesByDepartmentAndWorkingWeek(selectedDepartment, selectedWeek, isApproved);
        }
    }
}
