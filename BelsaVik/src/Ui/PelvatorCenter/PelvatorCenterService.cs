using System.Collections.ObjectModel;
using System.Diagnostics;
using BelsaVik.Configuration.Remote;
using BelsaVik.Notifications.Service;
using BelsaVik.Status;
using GarleVik.Log;
using GarleVik.Utils;
using Newtonsoft.Json;

namespace BelsaVik.Ui.PelvatorCenter;

/// <summary>
/// Holds what the Pelvator Center window shows (status, agent on/off, notifications, the dashboard
/// and recorder entries) and carries out its buttons. The window is made on first open and only
/// hidden when closed. Not IDisposable: it is registered as an instance in a container that is
/// disposed at the end of the start.
/// </summary>
public class PelvatorCenterService : IPelvatorCenterService
{
    private readonly INotificationService _notificationService;
    private ILogger _logger;
    private RemoteConfigurationListener _listener;
    private string _baseUrl;
    private GuiQueueManager _guiQueueManager;
    private PelvatorCenterWindow _window;
    private string _statusText;

    public event EventHandler<bool> RestartCalled;
    public event EventHandler<bool> AgentStartStopCalled;

    public ObservableCollection<Notification> Notifications { get; } = new();
    public bool AgentEnabled { get; private set; } = true;
    public bool DashboardVisible { get; private set; }
    public bool RecorderVisible { get; private set; }

    public PelvatorCenterService(INotificationService notificationService)
    {
        _notificationService = notificationService;
        _notificationService.NotificationsReceived += OnNotificationsReceived;
    }

    /// <summary>
    /// The first configuration poll ran before the visibility events were subscribed, so the
    /// entries start from the configuration it left.
    /// </summary>
    public void Initialize(ILogger logger, RemoteConfigurationListener listener, string baseUrl)
    {
        _logger = logger;
        _listener = listener;
        _baseUrl = baseUrl;
        _guiQueueManager = new GuiQueueManager(logger);
        var configuration = listener.GetGenericConfiguration();
        DashboardVisible = configuration.IndividualDashboardEnabled == true;
        RecorderVisible = configuration.ManageBusinessAttributesInNativeApps == true;
    }

    public void OnIndividualDashboardVisibilityChange(object? sender, bool visible)
    {
        DashboardVisible = visible;
        Refresh();
    }

    public void OnRecorderVisibilityChange(object? sender, bool visible)
    {
        RecorderVisible = visible;
        Refresh();
    }

    /// <summary>
    /// From the system status provider with its text (empty when all is well); from anyone else it
    /// only refreshes the window.
    /// </summary>
    public void OnStatusChanged(object? sender, string statusText)
    {
        if (sender is SystemStatusProvider)
        {
            _statusText = statusText;
        }
        Refresh();
    }

    public string StatusText()
    {
        if (!AgentEnabled)
            return "Agent disabled";
        if (_statusText == null)
            return "Starting";
        return _statusText.Length == 0 ? "Running" : _statusText;
    }

    public bool HasStatusMessage() => AgentEnabled && !string.IsNullOrEmpty(_statusText);

    /// <summary>
    /// The switch can always turn the agent on; it turns it off only where the configuration lets
    /// the user disable the agent.
    /// </summary>
    public bool CanSwitchAgent() => !AgentEnabled || _listener.GetGenericConfiguration().AllowUserToDisableAgent == true;

    public void OpenPelvatorCenter()
    {
        _guiQueueManager.Enqueue(() =>
        {
            _window ??= new PelvatorCenterWindow(this);
            _window.Refresh();
            _window.Show();
            _window.Activate();
        });
    }

    /// <summary>
    /// The package manager starts with the agent off; this turns it on or off as the user last
    /// left it in AgentEnabled.json, on when there is no such file.
    /// </summary>
    public void AgentStartStopMessageOnStart()
    {
        var enabled = true;
        var path = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", "AgentEnabled.json");
        try
        {
            if (File.Exists(path))
            {
                enabled = JsonConvert.DeserializeObject<bool>(File.ReadAllText(path));
            }
        }
        catch (Exception exception)
        {
            _logger.Error($"Could not read {path}: {exception.Message}");
        }
        SetAgentEnabled(enabled);
    }

    public void SetAgentEnabled(bool enabled)
    {
        _logger.Info($"Agent enabled: {enabled}");
        AgentEnabled = enabled;
        AgentStartStopCalled?.Invoke(this, enabled);
    }

    public void Restart()
    {
        RestartCalled?.Invoke(this, true);
    }

    public void OpenDashboard()
    {
        try
        {
            Process.Start(new ProcessStartInfo(_baseUrl) { UseShellExecute = true });
        }
        catch (Exception exception)
        {
            _logger.Error("Cannot open the individual dashboard: " + exception.Message);
        }
    }

    public void DisposeService()
    {
        _notificationService.NotificationsReceived -= OnNotificationsReceived;
    }

    private void Refresh()
    {
        _guiQueueManager.Enqueue(() => _window?.Refresh());
    }

    private void OnNotificationsReceived(object? sender, List<Notification> notifications)
    {
        _guiQueueManager.Enqueue(() =>
        {
            Notifications.Clear();
            foreach (var notification in notifications.OrderByDescending(n => n.CreatedDate))
            {
                Notifications.Add(notification);
            }
        });
    }
}
