using BelsaVik.Configuration.Remote;
using BelsaVik.Notifications.Service;
using GarleVik.Log;

namespace BelsaVik.Ui.Tray;

// Smallest shape until the BelsaVik UI issue lands.
public class TrayController : IDisposable
{
    private readonly ILogger _logger;

    public event EventHandler<bool> RestartCalled;

    public TrayController(ILogger logger, string serverUrl, RemoteConfigurationListener listener, INotificationService notificationService)
    {
        _logger = logger;
    }

    public void OnStatusChanged(object? sender, string status)
    {
    }

    public void OnIconChangeVisibility(object? sender, bool hide)
    {
    }

    public void AgentStartStopCalled(object? sender, bool enabled)
    {
    }

    public void SetOpenPelvatorCenterAction(Action action)
    {
    }

    public void Dispose()
    {
    }
}
