/*
 * Declares the data-access contract for schedule templates: create, read, update and delete by
 * integer id, plus lookups by year, by department and by working week, and a copy operation.
 * Department sets are passed as one departmentIds string rather than a collection, so callers and
 * implementations must agree on its format.
 */
using System.Collections.Generic;
using MelnoLio.Abstraction.Department;

namespace MelnoLio.Abstraction.ScheduleTemplate
{
    public interface IScheduleTemplateRepository
    {
        IScheduleTemplate AddScheduleTemplate(IScheduleTemplate template);
        List<IScheduleTemplate> GetScheduleTemplates();
        IScheduleTemplate GetScheduleTemplateById(int id);
        IScheduleTemplate UpdateScheduleTemplate(int id, IScheduleTemplate template);
        List<IScheduleTemplate> GetScheduleTemplatesByYear(int year, string departmentIds);
        bool DeleteTemplate(int id);
        bool CopyTemplates(int year, string departmentIds);
        IEnumerable<IScheduleTemplate> GetTemplatesByYearAndDepartments(int year, string departmentIds);
        List<int> GetDistinctYears();
        IEnumerable<IDepartment> GetDepartmentsForCopyTemplates(int year);
        IEnumerable<IScheduleTemplate> GetTemplatesByDepartment(int selectedDepartment);
        IEnumerable<IScheduleTemplate> GetTemplatesByDepartmentAndWorkingWeek(int selectedDepartment, string selectedWeek, bool isApproved);
    }
}
