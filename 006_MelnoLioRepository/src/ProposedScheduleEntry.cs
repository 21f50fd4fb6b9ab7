/*
 * Describes a proposed schedule for one employee and shift between StartDate and EndDate, with an
 * IsApproved flag, a UserID matched by the User property, and a set of ScheduleLog entries.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;
    
    public class ProposedScheduleEntry
    {
        public ProposedScheduleEntry()
        {
            // Starting with an empty set lets log entries be added without a null check.
            this.ScheduleLogs = new HashSet<ScheduleLog>();
        }
    
        public int ProposedScheduleEntryID { get; set; }
        public int ShiftID { get; set; }
        public int UserID { get; set; }
        public int EmployeeID { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        /// <summary>
        /// A new instance has IsApproved false, since the constructor leaves it unset.
        /// </summary>
        public bool IsApproved { get; set; }
        public System.DateTime CreateDate { get; set; }
    
        public virtual Employee Employee { get; set; }
        public virtual Shift Shift { get; set; }
        public virtual User User { get; set; }
        public virtual ICollection<ScheduleLog> ScheduleLogs { get; set; }
    }
}
