/*
 * Service contract for schedule templates whose eight members have the same signatures as eight of
 * IScheduleTemplateRepository's. The repository's distinct-year, copy-department and
 * per-department lookups have no counterpart here.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.ScheduleTemplate
{
    public interface IScheduleTemplateService
    {
        IScheduleTemplate AddScheduleTemplate(IScheduleTemplate template);
        List<IScheduleTemplate> GetScheduleTemplates();
        List<IScheduleTemplate> GetScheduleTemplatesByYear(int year, string departmentIds);
        IScheduleTemplate GetScheduleTemplateById(int id);
        IScheduleTemplate UpdateScheduleTemplate(int id, IScheduleTemplate template);
        bool DeleteTemplate(int id);
        bool CopyTemplates(int year, string departmentIds);
        IEnumerable<IScheduleTemplate> GetTemplatesByYearAndDepartments(int year, string departmentIds);
    }
}
