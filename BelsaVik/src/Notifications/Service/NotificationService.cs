using System.Text.RegularExpressions;
using BelsaVik.Configuration.Remote;
using GarleVik.Log;
using GarleVik.Session;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Http.HttpClientLibrary;

namespace BelsaVik.Notifications.Service;

/// <summary>
/// Fetches the user's notifications from the admin server every five minutes, from SetListener on,
/// while the remote configuration enables notifications, and hands them to its subscribers (the
/// Pelvator Center and the tray). Not IDisposable: it is registered as an instance in a container
/// that is disposed at the end of the start, and DisposeService stops it.
/// </summary>
public class NotificationService : INotificationService
{
    private const int RequestPeriodMs = 300000;
    private readonly ILogger _logger;
    private GarleVik.KiotaModels.ZenveRa _client;
    private RemoteConfigurationListener _listener;
    private Timer _timer;

    public event EventHandler<List<Notification>> NotificationsReceived;

    public NotificationService(ILogger logger)
    {
        _logger = logger;
    }

    public void SetUrls(string adminUrl, string serverUrl, string baseUrl)
    {
        _client = new GarleVik.KiotaModels.ZenveRa(new HttpClientRequestAdapter(new AnonymousAuthenticationProvider()) { BaseUrl = adminUrl });
    }

    public void SetListener(RemoteConfigurationListener listener)
    {
        _listener = listener;
        _timer = new Timer(Fetch, null, 0, RequestPeriodMs);
    }

    /// <summary>
    /// The member id of the user first, then that member's notifications. No member id gives an
    /// empty list.
    /// </summary>
    public async Task<List<Notification>> FetchNotifications(string userName)
    {
        var member = await _client.Api.Agent.OrganizationMembers.Ids[userName].GetAsync();
        if (member?.MemberUuid == null)
        {
            return new List<Notification>();
        }

        var notifications = await _client.Api.Agent.AgentNotification.Id[member.MemberUuid.ToString()].GetAsync();
        return (notifications ?? new()).Select(n => new Notification(n)).ToList();
    }

    public void DisposeService()
    {
        _timer?.Dispose();
    }

    private async void Fetch(object? state)
    {
        try
        {
            if (_listener.GetGenericConfiguration().EnableNotification != true)
            {
                return;
            }

            // The user name without its domain, as the remote configuration request sends it.
            string userName = Regex.Replace(ActiveUser.UserName, @".*\\(.*)", "$1");
            var notifications = await FetchNotifications(userName);
            NotificationsReceived?.Invoke(this, notifications);
        }
        catch (Exception exception)
        {
            _logger.Error("Cannot fetch notifications: " + exception.Message);
        }
    }
}
