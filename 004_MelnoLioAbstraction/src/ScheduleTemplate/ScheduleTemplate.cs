/*
 * Schedule template with a name, optional department, nullable start, end, created and updated
 * dates, a nullable IsActive and a ChildAssociationCount.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleTemplate
{
    public class ScheduleTemplate : IScheduleTemplate
    {
        public int Templateid { get; set; }
        public string TemplateName { get; set; }
        public int? DepartmentId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
        /// <summary>
        /// Three-valued: a template with IsActive null passes != false but fails == true.
        /// </summary>
        public bool? IsActive { get; set; }
        public int? ChildAssociationCount { get; set; }

    }

}
