/*
 * Holds one labor notification row whose NotificationTypeId is paired with the virtual
 * NotificationType property, while NotificationType.LaborNotifications holds the reverse side of
 * that link.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class LaborNotification
    {
        public int LaborNotificationId { get; set; }
        public int NotificationTypeId { get; set; }
        public int ADPFileNo { get; set; }
        public double ShiftHours { get; set; }
        /// <summary>
        /// Both ids may be null, and this class has no navigation property for either of them.
        /// </summary>
        public Nullable<int> ScheduleId { get; set; }
        public Nullable<int> ScheduleDeviationId { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
    
        public virtual NotificationType NotificationType { get; set; }
    }
}
