/*
 * Has the same scalar members as ScheduleTemplate but no Department or Shifts navigation, so a
 * staged row names its department only through the nullable DepartmentId.
 */
namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging copy of a schedule template.
    /// </summary>
    public class tmptbl_ScheduleTemplate
    {
        public int TemplateId { get; set; }
        public string TemplateName { get; set; }
        public Nullable<int> DepartmentId { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public Nullable<bool> IsActive { get; set; }
    }
}
