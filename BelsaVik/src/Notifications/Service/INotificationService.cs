using BelsaVik.Configuration.Remote;

namespace BelsaVik.Notifications.Service;

public interface INotificationService
{
    /// <summary>
    /// Raised with the user's current notifications after each fetch, on a thread-pool thread.
    /// </summary>
    event EventHandler<List<Notification>> NotificationsReceived;

    void SetUrls(string adminUrl, string serverUrl, string baseUrl);
    void SetListener(RemoteConfigurationListener listener);
    void DisposeService();
}
