/*
 * Records how a department's actual start and end times departed from a schedule, linked to a
 * punch issue, a deviation type and the user who last edited it.
 */
namespace MelnoLio.Repository
{
    using System;
    
public class ScheduleDeviation
{

    public int ScheduleDeviationId { get; set; }

    public int PunchIssueId { get; set; }

    public int DepartmentId { get; set; }

    /// <summary>
    /// Optional, unlike the required punch issue and department ids.
    /// </summary>
    public Nullable<int> ScheduleId { get; set; }

    public Nullable<System.DateTime> ActualStart { get; set; }

    public Nullable<System.DateTime> ActualEnd { get; set; }

    public Nullable<int> ScheduleDeviationTypeId { get; set; }

    public Nullable<int> LastEditedUserId { get; set; }

    public Nullable<System.DateTime> UpdatedOn { get; set; }



    public virtual Department Department { get; set; }

    public virtual PunchIssue PunchIssue { get; set; }

    public virtual ScheduleDeviationType ScheduleDeviationType { get; set; }

    public virtual User User { get; set; }

}

}
