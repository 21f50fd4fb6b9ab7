/*
 * Serves schedule templates and related departments from the HRMSEntities Entity Framework
 * context, mapping stored ScheduleTemplate entities into Abstraction models for callers. Deletion
 * is soft: DeleteTemplate clears IsActive, and most readers filter on IsActive. The year and
 * department queries share one convention: a comma-separated department id string, parsed into
 * ints and matched with an IN-style Contains filter. Writes call SaveChanges on the shared context
 * immediately, so each add, update or delete is committed on its own. Template copying is done by
 * a database stored procedure.
 */
using System.Collections.Generic;
using MelnoLio.Abstraction.ScheduleTemplate;
using MelnoLio.Abstraction.Department;
using System.Web.Http;
using System.Linq;
using System.Data.Entity;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Repository whose state is only the injected context; every method reads or writes through
    /// it, so changes tracked by one call are visible to later calls on the same instance.
    /// </summary>
    public class ScheduleTemplateRepository : IScheduleTemplateRepository
    {
        private readonly HRMSEntities _context;
        public ScheduleTemplateRepository(HRMSEntities context)
        {
            _context = context;
        }

        /// <summary>
        /// Copies the caller's fields into a new entity, stamps CreatedOn and UpdatedOn with local
        /// time, and saves. It returns the same object it was given, now carrying the stored id,
        /// rather than a new model. Null input throws ArgumentNullException.
        /// </summary>
        public IScheduleTemplate AddScheduleTemplate(IScheduleTemplate template)
        {
            if (template == null)
            {
                throw new System.ArgumentNullException("template", "ScheduleTemplate should not be null.");
            }
            ScheduleTemplate template1 = new ScheduleTemplate
            {
                TemplateName = template.TemplateName,
                StartDate = template.StartDate,
                EndDate = template.EndDate,
                CreatedOn = System.DateTime.Now,
                UpdatedOn = System.DateTime.Now,
                IsActive = template.IsActive,
                DepartmentId = template.DepartmentId
            };
            ScheduleTemplate scheduleTemplate = _context.ScheduleTemplates.Add(template1);
            _context.SaveChanges();
            // SaveChanges must run first so the entity's TemplateId carries the value the store
            // assigned; reading it earlier would give the unsaved default.
            template.Templateid = scheduleTemplate.TemplateId;
            return template;
        }

        /// <summary>
        /// Find looks in the context's tracked entities before querying the database. An inactive
        /// (soft-deleted) row is reported as missing, so callers see KeyNotFoundException for both
        /// cases.
        /// </summary>
        public IScheduleTemplate GetScheduleTemplateById(int id)
        {
            ScheduleTemplate template = _context.ScheduleTemplates.Find(id);
            if (template == null || template.IsActive == false)
            {
                throw new KeyNotFoundException();
            }
            Abstraction.ScheduleTemplate.ScheduleTemplate templateModel = new Abstraction.ScheduleTemplate.ScheduleTemplate
            {
                Templateid = template.TemplateId,
                TemplateName = template.TemplateName,
                DepartmentId = template.DepartmentId,
                CreatedOn = template.CreatedOn,
                UpdatedOn = template.UpdatedOn,
                StartDate = template.StartDate,
                EndDate = template.EndDate,
                IsActive = template.IsActive
            };
            return templateModel;
        }

        /// <summary>
        /// Returns every active template with all fields mapped; an empty table yields an empty
        /// list, not null.
        /// </summary>
        public List<IScheduleTemplate> GetScheduleTemplates()
        {
            var context = _context.ScheduleTemplates.Where(x=>x.IsActive==true).ToList();
            var scheduleTemplateList = new List<IScheduleTemplate>();

            foreach (var each in context)
            {
                var scheduleTemplate = new Abstraction.ScheduleTemplate.ScheduleTemplate()
                {
                    Templateid =each.TemplateId,
                    TemplateName=each.TemplateName,
                    DepartmentId=each.DepartmentId,
                    CreatedOn=each.CreatedOn,
                    UpdatedOn=each.UpdatedOn,
                    StartDate=each.StartDate,
                    EndDate=each.EndDate,
                    IsActive =each.IsActive
                };
                scheduleTemplateList.Add(scheduleTemplate);
            }
            return scheduleTemplateList;
        }

        /// <summary>
        /// Returns active templates of the listed departments whose start year or end year equals
        /// year. A template running 2023-12-01 to 2024-01-31 appears for both 2023 and 2024, while
        /// one running 2023 to 2025 does not appear for 2024, since neither endpoint falls in that
        /// year.
        /// </summary>
        public List<IScheduleTemplate> GetScheduleTemplatesByYear(int year, string departmentIds)
        {
            if (year <= 0)
                throw new KeyNotFoundException("Year entered is not a valid value");
            if (string.IsNullOrEmpty(departmentIds))
                throw new System.Exception("Select at leat one department to search templates");
            // Trimming whitespace and then commas turns " 3,5,7, " into "3,5,7", which splits into
            // 3, 5 and 7. An empty segment, as in "3,,5" or a value of only commas, reaches
            // Convert.ToInt32 as an empty string and throws FormatException.
            departmentIds = departmentIds.Trim().Trim(',');
            List<int> departmentIdList = new List<int>();
            string[] departmentIdArray = departmentIds.Split(',');
            for (int i = 0; i < departmentIdArray.Length; i++)
            {
                departmentIdList.Add(System.Convert.ToInt32(departmentIdArray[i]));
            }
            // Only the department and active filters run in the database; the year test below runs
            // in memory on the loaded rows. Templates with no department are excluded.
            var context = _context.ScheduleTemplates.Where(x => x.IsActive == true && x.DepartmentId != null && departmentIdList.Contains(x.DepartmentId.Value)).ToList();
            var tempTemplateList = new List<IScheduleTemplate>();

            foreach (var each in context)
            {
                if ((each.StartDate.HasValue && each.StartDate.Value.Year == year) || (each.EndDate.HasValue && each.EndDate.Value.Year == year))
                {
                    var scheduleTemplate = new Abstraction.ScheduleTemplate.ScheduleTemplate()
                    {
                        Templateid = each.TemplateId,
                        TemplateName = each.TemplateName,
                        DepartmentId = each.DepartmentId,
                        CreatedOn = each.CreatedOn,
                        UpdatedOn = each.UpdatedOn,
                        StartDate = each.StartDate,
                        EndDate = each.EndDate,
                        IsActive = each.IsActive
                    };
                    tempTemplateList.Add(scheduleTemplate);
                }
            }
            return tempTemplateList;
        }

        /// <summary>
        /// Overwrites the editable fields of the stored row and saves. If no row has that id,
        /// nothing changes, no exception is raised, and the input is still returned. The returned
        /// object is the caller's input, not the stored entity. Both guards throw
        /// KeyNotFoundException, including the null case.
        /// </summary>
        public IScheduleTemplate UpdateScheduleTemplate(int id, IScheduleTemplate template)
        {
            if (template == null)
            {
                throw new KeyNotFoundException("Schedule Template should not be null.");
            }
            if (id <= 0)
            {
                throw new KeyNotFoundException("ScheduleTemplateId should not be less than equal to 0.");
            }
            ScheduleTemplate templateModel = _context.ScheduleTemplates.Find(id);
            if (templateModel != null)
            {
                templateModel.TemplateName = template.TemplateName;
                templateModel.DepartmentId = template.DepartmentId;
                templateModel.StartDate = template.StartDate;
                templateModel.EndDate = template.EndDate;
                templateModel.UpdatedOn = System.DateTime.Now;
                templateModel.IsActive = template.IsActive;
            }
            _context.SaveChanges();
            return template;
        }

        /// <summary>
        /// Soft delete: the row stays in the table with IsActive false, which hides it from the
        /// active-only readers. It returns true whenever it returns at all; bad ids and missing
        /// rows throw instead of returning false.
        /// </summary>
        public bool DeleteTemplate(int id)
        {
            bool status = false;
            if (id <= 0)
            {
                throw new KeyNotFoundException("ScheduleTemplateId should not be less than equal to 0.");
            }
            ScheduleTemplate templateModel = _context.ScheduleTemplates.Find(id);
            if (templateModel == null)
            {
                throw new KeyNotFoundException();
            }
            templateModel.IsActive = false;
            templateModel.UpdatedOn = System.DateTime.Now;
            _context.SaveChanges();
            status = true;
            return status;
        }

        /// <summary>
        /// Runs the copytemplate stored procedure. The {0} and {1} placeholders are sent as
        /// database parameters, so departmentIds reaches the procedure as one string value. The
        /// result is true unless the command throws.
        /// </summary>
        public bool CopyTemplates(int year, string departmentIds)
        {
            bool status = false;
            _context.Database.ExecuteSqlCommand("exec copytemplate {0}, {1}", year, departmentIds);
            status = true;
            return status;
        }

        /// <summary>
        /// Parses departments like GetScheduleTemplatesByYear, but matches on start year only. It
        /// also fills ChildAssociationCount with the number of active shifts using each template.
        /// </summary>
        public IEnumerable<IScheduleTemplate> GetTemplatesByYearAndDepartments(int year, string departmentIds)
        {
            if (year <= 0)
                throw new KeyNotFoundException("Year entered is not a valid value");
            if (string.IsNullOrEmpty(departmentIds))
                throw new System.Exception("Select at leat one department to search templates");
            departmentIds = departmentIds.Trim().Trim(',');
            List<int> departmentIdList = new List<int>();
            string[] departmentIdArray = departmentIds.Split(',');
            for (int i = 0; i < departmentIdArray.Length; i++)
            {
                departmentIdList.Add(System.Convert.ToInt32(departmentIdArray[i]));
            }
            var context = _context.ScheduleTemplates.Where(x => x.IsActive == true && x.DepartmentId != null && departmentIdList.Contains(x.DepartmentId.Value)).ToList();
            var tempTemplateList = new List<IScheduleTemplate>();

            foreach (var template in context)
            {
                if (template.StartDate.HasValue && template.StartDate.Value.Year == year)
                {
                    var scheduleTemplate = new Abstraction.ScheduleTemplate.ScheduleTemplate()
                    {
                        Templateid = template.TemplateId,
                        TemplateName = template.TemplateName,
                        DepartmentId = template.DepartmentId,
                        CreatedOn = template.CreatedOn,
                        UpdatedOn = template.UpdatedOn,
                        StartDate = template.StartDate,
                        EndDate = template.EndDate,
                        IsActive = template.IsActive,
                        ChildAssociationCount = (int?)_context.Shifts.Where(x => x.TemplateId == template.TemplateId && x.IsActive == true).Count()
                    };
                    tempTemplateList.Add(scheduleTemplate);
                }
            }
            return tempTemplateList;

        }

        /// <summary>
        /// Collects the distinct start and end years of all templates, including inactive ones, and
        /// makes sure the current and next year are offered.
        /// </summary>
        public List<int> GetDistinctYears()
        {
            var years = _context.ScheduleTemplates.Where(x => x.StartDate.HasValue).Select(x => x.StartDate.Value.Year).Distinct().ToList();
            var yearList = _context.ScheduleTemplates.Where(x => x.EndDate.HasValue).Select(x => x.EndDate.Value.Year).Distinct().ToList();
            years.AddRange(yearList);
            years = years.Distinct().OrderBy(x => x).ToList();
            // These years are appended after the sort. With stored years 2020 and 2030 and a
            // current year of 2025, the result is 2020, 2030, 2025, 2026.
            if (!years.Any(x => x == System.DateTime.Now.Year))
            {
                years.Add(System.DateTime.Now.Year);
            }
            if (!years.Any(x => x == System.DateTime.Now.Year + 1))
            {
                years.Add(System.DateTime.Now.Year + 1);
            }
            return years;

        }

        /// <summary>
        /// Finds active departments that have any template, active or not, starting or ending in
        /// the given year. It then drops every department that already has a template touching the
        /// current year.
        /// </summary>
        public IEnumerable<IDepartment> GetDepartmentsForCopyTemplates(int year)
        {
            // In LINQ to Entities, StartDate.Value and EndDate.Value are translated to SQL rather
            // than read in memory, so a null date fails the comparison instead of throwing.
            // Distinct collapses the one-row-per-template join back to one row per department.
            var context = _context.Departments.Join(_context.ScheduleTemplates,
            d => d.DepartmentId,
            t => t.DepartmentId,
            (d, t) => new { d, t }).Where(h => h.d.IsActive && (h.t.StartDate.Value.Year == year || h.t.EndDate.Value.Year == year)).Select(h => h.d).Distinct().ToList();

            List<int> lstDepartmentsToRemove = new List<int>();

            foreach (var dept in context)
            {
                // Issues one or two queries per department. The removal happens after the loop so
                // the list being iterated is not modified mid-enumeration.
                if (_context.ScheduleTemplates.Any(x => x.DepartmentId == dept.DepartmentId))
                {
                    var currentYear = System.DateTime.Now.Year;
                    if (_context.ScheduleTemplates.Any(x => x.DepartmentId == dept.DepartmentId
                    && (x.StartDate.Value.Year == currentYear || x.EndDate.Value.Year == currentYear)))
                        lstDepartmentsToRemove.Add(dept.DepartmentId);
                }
            }
            context.RemoveAll(x => lstDepartmentsToRemove.Contains(x.DepartmentId));

            var templateDepartments = new List<IDepartment>();
            foreach (var template in context)
            {
                var model = new Abstraction.Department.Department
                {
                    DepartmentId = template.DepartmentId,
                    DepartmentName = template.DepartmentName
                };
                templateDepartments.Add(model);
            }
            return templateDepartments;
        }

        /// <summary>
        /// Returns only the id and name of each active template in the department; the other fields
        /// of the returned models are left at their defaults.
        /// </summary>
        public IEnumerable<IScheduleTemplate> GetTemplatesByDepartment(int selectedDepartment)
        {
            if (selectedDepartment <= 0)
                throw new System.Exception("Select a department to search templates");
            var templateList = new List<IScheduleTemplate>();
            var context = _context.ScheduleTemplates.Where(x => x.IsActive == true && x.DepartmentId == selectedDepartment).ToList();
            foreach (var each in context)
            {
                var scheduleTemplate = new Abstraction.ScheduleTemplate.ScheduleTemplate()
                {
                    Templateid = each.TemplateId,
                    TemplateName = each.TemplateName
                };
                templateList.Add(scheduleTemplate);
            }
            return templateList;
        }

        /// <summary>
        /// With isApproved set, it returns active templates queued for approval in that department
        /// for the given week. Otherwise it returns active templates whose start-to-end range
        /// contains the week start. Both lists are ordered by template name.
        /// </summary>
        public IEnumerable<IScheduleTemplate> GetTemplatesByDepartmentAndWorkingWeek(int selectedDepartment, string selectedWeek, bool isApproved)
        {
            if (selectedDepartment <= 0)
                throw new System.Exception("Select a department to get templates");
            if (string.IsNullOrEmpty(selectedWeek))
                throw new System.Exception("Select a Working Week to get templates");
            System.DateTime weekStart;
            // The format is exact and culture-invariant, so "3/4/2024" parses as 4 March 2024,
            // while "2024-03-04" or a value with a time part throws.
            if (!System.DateTime.TryParseExact(selectedWeek, "M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out weekStart))
                throw new System.Exception("Working Week is inappropriate");

            var templateList = new List<IScheduleTemplate>();
            // The two branches produce different element types, an anonymous projection and the
            // entity. Typing the result as dynamic lets the shared loop below read TemplateId,
            // TemplateName, StartDate and EndDate from either one, with the members resolved at
            // run time.
            dynamic context = null;
            if (isApproved)
            {
                // There is no Distinct here, so a template with several matching approval-queue
                // rows for the same week appears once per row.
                context = _context.ApprovalQueues.Join(_context.ScheduleTemplates,
                    a => a.TemplateId,
                    s => s.TemplateId,
                    (a, s) => new { a, s }).
                    Where(x => x.a.DepartmentId == selectedDepartment && DbFunctions.TruncateTime(x.a.WeekStart) == DbFunctions.TruncateTime(weekStart) && x.s.IsActive == true).
                    OrderBy(s => s.s.TemplateName).
                    Select(x => new { x.a.TemplateId, x.s.TemplateName, x.s.StartDate, x.s.EndDate }).ToList();
            }
            else
            {
                // TruncateTime drops the time parts, so a week start equal to a template's start
                // or end date counts as inside the range. Templates missing either date are
                // excluded.
                context = _context.ScheduleTemplates.Where(st => st.StartDate.HasValue
                     && st.EndDate.HasValue && DbFunctions.TruncateTime(weekStart) >= DbFunctions.TruncateTime(st.StartDate)
                     && DbFunctions.TruncateTime(weekStart) <= DbFunctions.TruncateTime(st.EndDate)
                    && st.DepartmentId == selectedDepartment && st.IsActive == true).OrderBy(st => st.TemplateName).ToList();
            }

            if (context != null && context.Count > 0)
            {
                foreach (var each in context)
                {
                    // Only the four projected fields are copied; DepartmentId, IsActive and the
                    // timestamps stay at their defaults in the returned models.
                    var scheduleTemplate = new Abstraction.ScheduleTemplate.ScheduleTemplate();

                    scheduleTemplate.Templateid = each.TemplateId;
                    scheduleTemplate.TemplateName = each.TemplateName;
                    scheduleTemplate.StartDate = each.StartDate;
                    scheduleTemplate.EndDate = each.EndDate;

                    templateList.Add(scheduleTemplate);
                }
            }
            return templateList;
        }
    }
}
