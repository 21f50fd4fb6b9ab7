/*
 * Records one employee's roll call entry for a shift: the check-in, check-out and break times,
 * whether it was submitted, and when.
 */
namespace MelnoLio.Repository
{
    using System;
    
public class RollCallSubmission
{
    public int RollcallSubid { get; set; }

    public int Userid { get; set; }

    public string Employeename { get; set; }

    public string Departmentname { get; set; }

    /// <summary>
    /// Nullable, so an entry can exist before its check-in status is set.
    /// </summary>
    public Nullable<bool> IsCheckedIn { get; set; }

    public string ShiftTimes { get; set; }

    public Nullable<System.DateTime> CheckInTime { get; set; }

    public Nullable<System.DateTime> CheckOutTime { get; set; }

    public Nullable<System.DateTime> BreakOutTime { get; set; }

    public Nullable<System.DateTime> BreakInTime { get; set; }

    public string ShiftEntryType { get; set; }

    /// <summary>
    /// Null, false and true are three distinct states here.
    /// </summary>
    public Nullable<bool> IsSubmit { get; set; }

    public Nullable<System.DateTime> CreatedDate { get; set; }

    public Nullable<System.DateTime> SubmittedDate { get; set; }

    public int DepartmentId { get; set; }
}

}
