using System.Drawing;
using System.Windows.Forms;
using BelsaVik.Configuration.Remote;
using BelsaVik.Notifications.Service;
using BelsaVik.Status;
using GarleVik.Log;
using ZenveRa.Ui.Dialog.Tray;

namespace BelsaVik.Ui.Tray;

/// <summary>
/// The tray icon: its picture and tooltip follow the system status and the agent's on/off state,
/// its menu opens the Pelvator Center, shows the error details or restarts the agent, and new
/// server notifications pop up as balloons. Changes from other threads go through the dispatcher.
/// </summary>
public class TrayController : IDisposable
{
    private const string Title = "PELVATOR.ai";
    private const int BalloonTimeoutMs = 5000;
    private readonly GuiQueueManager _guiQueueManager;
    private readonly string _serverUrl;
    private readonly NotifyIcon _notifyIcon;
    private readonly HashSet<Guid?> _shownNotifications = new();
    private Action _openPelvatorCenter;
    // Null until the first system status arrives.
    private string _statusText;
    private StatusState? _state;
    private bool _agentEnabled = true;

    public event EventHandler<bool> RestartCalled;

    public TrayController(ILogger logger, string serverUrl, RemoteConfigurationListener listener, INotificationService notificationService)
    {
        _guiQueueManager = new GuiQueueManager(logger);
        _serverUrl = serverUrl;

        var menu = new ContextMenuStrip();
        menu.Items.Add("Open Pelvator Center", null, (sender, e) => _openPelvatorCenter?.Invoke());
        menu.Items.Add("Error details", null, (sender, e) => ShowErrorDetails());
        menu.Items.Add("Restart agent", null, (sender, e) => RestartCalled?.Invoke(this, true));

        _notifyIcon = new NotifyIcon { ContextMenuStrip = menu };
        _notifyIcon.DoubleClick += (sender, e) => _openPelvatorCenter?.Invoke();
        UpdateIcon();
        // The first configuration poll ran before this tray existed, so its HideTrayIcon applies here.
        _notifyIcon.Visible = listener.GetGenericConfiguration().HideTrayIcon != true;

        notificationService.NotificationsReceived += OnNotificationsReceived;
    }

    public void SetOpenPelvatorCenterAction(Action openPelvatorCenter)
    {
        _openPelvatorCenter = openPelvatorCenter;
    }

    /// <summary>
    /// From the system status provider with its text (empty when all is well); from anyone else it
    /// only refreshes the icon.
    /// </summary>
    public void OnStatusChanged(object? sender, string statusText)
    {
        if (sender is SystemStatusProvider provider)
        {
            _statusText = statusText;
            _state = provider.State;
        }
        _guiQueueManager.Enqueue(UpdateIcon);
    }

    public void OnIconChangeVisibility(object? sender, bool hide)
    {
        _guiQueueManager.Run(() => _notifyIcon.Visible = !hide);
    }

    public void AgentStartStopCalled(object? sender, bool enabled)
    {
        _agentEnabled = enabled;
        _guiQueueManager.Enqueue(UpdateIcon);
    }

    public void Dispose()
    {
        _guiQueueManager.Run(_notifyIcon.Dispose);
    }

    private void UpdateIcon()
    {
        var status = StatusText();
        _notifyIcon.Icon = CurrentIcon();
        // A NotifyIcon tooltip takes at most 127 characters.
        _notifyIcon.Text = status.Length > 127 ? status.Substring(0, 127) : status;
    }

    private string StatusText()
    {
        if (!_agentEnabled)
            return Title + " - agent disabled";
        if (string.IsNullOrEmpty(_statusText))
            return Title;
        return _statusText.StartsWith(Title) ? _statusText : Title + " - " + _statusText;
    }

    private Icon CurrentIcon()
    {
        if (!_agentEnabled)
            return Properties.Resources.IconDis;
        return _state switch
        {
            null => Properties.Resources.IconNotReady,
            StatusState.Clear => Properties.Resources.IconOk,
            StatusState.Unsync => Properties.Resources.IconUnsync,
            StatusState.Recording => Properties.Resources.IconRec,
            StatusState.BrowserRestart => Properties.Resources.IconBrowserRestart,
            _ => Properties.Resources.IconErr,
        };
    }

    private void ShowErrorDetails()
    {
        var details = string.IsNullOrEmpty(_statusText) ? "No errors." : _statusText;
        using var dialog = new ErrorDetailsDialog($"{details}{Environment.NewLine}Server: {_serverUrl}", Title + " - error details");
        dialog.ShowDialog();
    }

    private void OnNotificationsReceived(object? sender, List<Notification> notifications)
    {
        _guiQueueManager.Enqueue(() =>
        {
            foreach (var notification in notifications.Where(n => !string.IsNullOrEmpty(n.Message) && _shownNotifications.Add(n.Id)))
            {
                var icon = notification.Type == NotificationType.Warning ? ToolTipIcon.Warning : ToolTipIcon.Info;
                _notifyIcon.ShowBalloonTip(BalloonTimeoutMs, notification.Title ?? Title, notification.Message, icon);
            }
        });
    }
}
