namespace BelsaVik.Notifications.Service;

public enum NotificationType
{
    Information,
    Warning,
    Concierge
}
