using BelsaVik.Configuration.Remote;
using GarleVik.Log;

namespace BelsaVik.Ui.PelvatorCenter;

public interface IPelvatorCenterService
{
    event EventHandler<bool> RestartCalled;
    event EventHandler<bool> AgentStartStopCalled;

    void Initialize(ILogger logger, RemoteConfigurationListener listener, string baseUrl);
    void OnIndividualDashboardVisibilityChange(object? sender, bool visible);
    void OnRecorderVisibilityChange(object? sender, bool visible);
    void OnStatusChanged(object? sender, string statusText);
    void OpenPelvatorCenter();
    void AgentStartStopMessageOnStart();
    void DisposeService();
}
