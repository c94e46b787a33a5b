using BelsaVik.Configuration.Remote;
using BelsaVik.Notifications.Service;
using GarleVik.Log;
using GarleVik.Utils;
using Newtonsoft.Json;

namespace BelsaVik.Ui.PelvatorCenter;

// Smallest shape until the BelsaVik UI issue lands; only the start message does its work, since
// no component starts before AgentStartStopCalled(true).
public class PelvatorCenterService : IPelvatorCenterService
{
    private readonly INotificationService _notificationService;

    public event EventHandler<bool> RestartCalled;
    public event EventHandler<bool> AgentStartStopCalled;

    public PelvatorCenterService(INotificationService notificationService)
    {
        _notificationService = notificationService;
    }

    public void Initialize(ILogger logger, RemoteConfigurationListener listener, string baseUrl)
    {
    }

    public void OnIndividualDashboardVisibilityChange(object? sender, bool visible)
    {
    }

    public void OnRecorderVisibilityChange(object? sender, bool visible)
    {
    }

    public void OnStatusChanged(object? sender, string status)
    {
    }

    public void OpenPelvatorCenter()
    {
    }

    /// <summary>
    /// Raises AgentStartStopCalled with the state kept in AgentEnabled.json; on when there is none.
    /// </summary>
    public void AgentStartStopMessageOnStart()
    {
        var enabled = true;
        try
        {
            enabled = JsonConvert.DeserializeObject<bool>(File.ReadAllText(Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", "AgentEnabled.json")));
        }
        catch (Exception)
        {
        }
        AgentStartStopCalled?.Invoke(this, enabled);
    }

    public void DisposeService()
    {
    }
}
