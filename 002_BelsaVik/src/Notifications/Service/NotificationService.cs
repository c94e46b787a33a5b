using BelsaVik.Configuration.Remote;
using GarleVik.Log;

namespace BelsaVik.Notifications.Service;

// Smallest shape until the BelsaVik UI issue lands.
public class NotificationService : INotificationService
{
    private readonly ILogger _logger;

    public NotificationService(ILogger logger)
    {
        _logger = logger;
    }

    public void SetUrls(string adminUrl, string serverUrl, string baseUrl)
    {
    }

    public void SetListener(RemoteConfigurationListener listener)
    {
    }

    public void DisposeService()
    {
    }
}
