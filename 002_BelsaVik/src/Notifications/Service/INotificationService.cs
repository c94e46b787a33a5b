using BelsaVik.Configuration.Remote;

namespace BelsaVik.Notifications.Service;

// Smallest shape until the BelsaVik UI issue lands.
public interface INotificationService
{
    void SetUrls(string adminUrl, string serverUrl, string baseUrl);
    void SetListener(RemoteConfigurationListener listener);
    void DisposeService();
}
