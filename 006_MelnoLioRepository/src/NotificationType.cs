/*
 * Lookup type shared by LaborNotification and PunchIssue, each of which points back here through
 * its NotificationTypeId and NotificationType property.
 */
namespace MelnoLio.Repository
{
    using System.Collections.Generic;
    
    public class NotificationType
    {
        /// <summary>
        /// Both collections start as empty sets rather than null, so callers can add to them at
        /// once, and adding the same instance twice keeps one entry.
        /// </summary>
        public NotificationType()
        {
            this.LaborNotifications = new HashSet<LaborNotification>();
            this.PunchIssues = new HashSet<PunchIssue>();
        }
    
        public int NotificationTypeId { get; set; }
        public string NotificationTypeName { get; set; }
        public string NotificationDisplayName { get; set; }
        public bool IsActive { get; set; }
    
        public virtual ICollection<LaborNotification> LaborNotifications { get; set; }
        public virtual ICollection<PunchIssue> PunchIssues { get; set; }
    }
}
