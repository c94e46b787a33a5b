using GarleVik.KiotaModels.Models;

namespace BelsaVik.Notifications.Service;

/// <summary>
/// One server notification as the Pelvator Center and the tray show it. An unknown level counts as
/// Information.
/// </summary>
public class Notification
{
    public Guid? Id { get; }
    public string Title { get; }
    public string Message { get; }
    public DateTime? CreatedDate { get; }
    public NotificationType Type { get; }

    public Notification(AgentNotificationDto dto)
    {
        Id = dto.Id;
        Title = dto.Title;
        Message = dto.Message;
        CreatedDate = dto.CreatedDate?.UtcDateTime;
        Type = Enum.TryParse(dto.Level, true, out NotificationType type) ? type : NotificationType.Information;
    }
}
