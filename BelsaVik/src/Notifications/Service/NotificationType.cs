namespace BelsaVik.Notifications.Service;

/// <summary>
/// The level of a server notification; the server sends it as text in AgentNotificationDto.Level.
/// </summary>
public enum NotificationType
{
    Information,
    Warning,
    Concierge
}
