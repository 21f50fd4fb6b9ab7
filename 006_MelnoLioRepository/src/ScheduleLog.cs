/*
 * Logs a described schedule action by a user, optionally linked to a proposed schedule entry and a
 * shift.
 */
namespace MelnoLio.Repository
{
    using System;
    
public class ScheduleLog
{

    public int ScheduleLogId { get; set; }

    public int UserId { get; set; }

    public Nullable<int> ProposedScheduleEntryID { get; set; }

    public Nullable<int> ShiftId { get; set; }

    /// <summary>
    /// Not nullable, so a value that was never set reads as DateTime.MinValue.
    /// </summary>
    public System.DateTime CreateDate { get; set; }

    public string Description { get; set; }



    public virtual ProposedScheduleEntry ProposedScheduleEntry { get; set; }

    public virtual Shift Shift { get; set; }

    public virtual User User { get; set; }

}

}
