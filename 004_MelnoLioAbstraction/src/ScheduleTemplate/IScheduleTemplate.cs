/*
 * A named schedule template optionally tied to a department and a date span. It has nullable
 * created and updated times, a nullable IsActive flag and a ChildAssociationCount.
 */
using System;

namespace MelnoLio.Abstraction.ScheduleTemplate
{
    public interface IScheduleTemplate
    {
        int Templateid { get; set; }
        string TemplateName { get; set; }
        int? DepartmentId { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
        DateTime? CreatedOn { get; set; }
        DateTime? UpdatedOn { get; set; }
        bool? IsActive { get; set; }
        int? ChildAssociationCount { get; set; }
    }
}
