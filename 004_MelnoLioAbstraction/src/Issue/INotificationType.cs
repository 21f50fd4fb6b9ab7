/*
 * Contract for a notification type with a name, a display name and an active flag.
 */
namespace MelnoLio.Abstraction.Issue
{
    public interface INotificationType
    {
        int NotificationTypeId { get; set; }

        string NotificationTypeName { get; set; }

        string NotificationDisplayName { get; set; }

        bool IsActive { get; set; }
    }
}
