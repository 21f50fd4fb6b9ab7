/*
 * Notification type lookup with internal and display names and an active flag.
 */
namespace MelnoLio.Abstraction.Issue
{
    public class NotificationType : INotificationType
    {
        public int NotificationTypeId { get; set; }
        public string NotificationTypeName { get; set; }
        public string NotificationDisplayName { get; set; }
        public bool IsActive { get; set; }
    }
}
