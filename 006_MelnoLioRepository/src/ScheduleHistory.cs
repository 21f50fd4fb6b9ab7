/*
 * Stores a text entry about a user's schedule, with a required creation time and an optional
 * shift, employee and week start.
 */
namespace MelnoLio.Repository
{
    using System;
    
public class ScheduleHistory
{

    /// <summary>
    /// A long id, unlike the int ids on the other types.
    /// </summary>
    public long ScheduleHistoryId { get; set; }

    public Nullable<int> ShiftId { get; set; }

    public int UserId { get; set; }

    public Nullable<int> EmployeeId { get; set; }

    public Nullable<System.DateTime> WeekStart { get; set; }

    public System.DateTime CreateDate { get; set; }

    public string Description { get; set; }



    public virtual Employee Employee { get; set; }

    public virtual Shift Shift { get; set; }

    public virtual User User { get; set; }

}

}
