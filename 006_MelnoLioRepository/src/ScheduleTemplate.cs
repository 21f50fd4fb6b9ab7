/*
 * Describes a department's schedule template over an optional date range and holds its shifts. The
 * department is given both as DepartmentId and as the Department reference. Each Shift points back
 * through TemplateId. StartDate and EndDate are nullable, so the range can be open at either end.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A department's schedule template for a date range; its shifts hang off it.
    /// </summary>
    public class ScheduleTemplate
    {
        public ScheduleTemplate()
        {
            this.Shifts = new HashSet<Shift>();
        }

        public int TemplateId { get; set; }
        public string TemplateName { get; set; }
        public Nullable<int> DepartmentId { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public Nullable<bool> IsActive { get; set; }

        public virtual Department Department { get; set; }
        public virtual ICollection<Shift> Shifts { get; set; }
    }
}
