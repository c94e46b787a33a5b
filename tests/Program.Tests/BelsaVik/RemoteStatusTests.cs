using BelsaVik;
using BelsaVik.Configuration;
using BelsaVik.Configuration.Remote;
using BelsaVik.Notifications.Service;
using BelsaVik.Status;
using BelsaVik.Status.Monitors;
using BelsaVik.Ui.PelvatorCenter;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Utils;
using Xunit;

namespace Program.Tests.BelsaVik;

public class RemoteStatusTests
{
    // The supervisor runs in <user space>\supervisor, with config.json and network_config.json one
    // level up.
    internal static SupervisorConfiguration NewConfiguration(string serverUrl, bool offlineMode = false)
    {
        var space = TestEnvironment.NewFolder();
        Directory.CreateDirectory(Path.Combine(space, "supervisor"));
        // This changes the working directory for the whole process, so each call gets a fresh
        // folder.
        Directory.SetCurrentDirectory(Path.Combine(space, "supervisor"));
        // bool.ToString gives "True", which is not valid JSON, hence ToLower.
        File.WriteAllText("../network_config.json", $"{{\"adminUrl\":\"{serverUrl}\",\"serverUrl\":\"{serverUrl}\",\"baseUrl\":\"{serverUrl}\",\"offlineMode\":{offlineMode.ToString().ToLower()}}}");
        File.WriteAllText("../config.json", "{\"generic\":{\"logLevel\":\"INFO\",\"hideTrayIcon\":false,\"dynamicSettings\":[]}}");
        return new SupervisorConfiguration(new SupervisorCmdArgs { ConfigPath = "../config.json" });
    }

    // ActiveUser (the user-name header) asks wtsapi32 for the session user: Windows only. Elsewhere
    // GetConfiguration fails before its call, so these two listener tests run on Windows.
    [WindowsFact]
    public void ListenerRaisesTheChangedSettingsAndClearsTheErrorState()
    {
        using var server = new LoopbackServer(r => (200, "{\"logLevel\":\"INFO\",\"hideTrayIcon\":true,\"workingMode\":\"TRACE\",\"dynamicSettings\":[]}"));
        var statuses = new List<StatusNotification>();
        var listener = new RemoteConfigurationListener(new PelvatorMainLogger(), NewConfiguration(server.Url), (s, n) => statuses.Add(n));
        var changes = new List<AgentParametersDto>();
        var iconHidden = new List<bool>();
        listener.IconVisibilityChanged += (s, hide) => iconHidden.Add(hide);
        EventHandler<AgentParametersDto> onChange = (s, c) => changes.Add(c);

        // Listen followed at once by Terminate makes exactly one poll, which is why the request is
        // asserted as Single.
        listener.Listen(onChange);
        listener.Terminate(onChange);

        Assert.StartsWith("/api/agent/parameters/", server.Requests.Single().Path);
        // Only hideTrayIcon raises this event, once, with the new value.
        Assert.Equal(new[] { true }, iconHidden);
        Assert.Equal(AgentParametersDto_workingMode.TRACE, changes.Last().WorkingMode);
        Assert.Equal(AgentParametersDto_workingMode.TRACE, listener.GetGenericConfiguration().WorkingMode);
        Assert.Equal(StatusState.Clear, statuses.Single().State);
    }

    [WindowsTheory]
    [InlineData(false, "Server unavailable - check your Internet/VPN connection.")]
    [InlineData(true, "offline mode")]
    public void ListenerReportsAnErrorWhenTheServerIsDown(bool offlineMode, string message)
    {
        string url;
        // The server is disposed before the listener starts, so the URL points at a closed port
        // and the request fails.
        using (var server = new LoopbackServer(r => (200, ""))) url = server.Url;
        var statuses = new List<StatusNotification>();
        var listener = new RemoteConfigurationListener(new PelvatorMainLogger(), NewConfiguration(url, offlineMode), (s, n) => statuses.Add(n));
        EventHandler<AgentParametersDto> onChange = (s, c) => { };

        listener.Listen(onChange);
        listener.Terminate(onChange);

        Assert.Equal(StatusState.Error, statuses.Single().State);
        Assert.Equal(message, statuses.Single().Message);
    }

    [Theory]
    [InlineData(200, StatusState.Clear)]
    [InlineData(500, StatusState.Error)]
    public void ServerErrorMonitorFollowsTheHealthcheck(int status, StatusState expected)
    {
        using var server = new LoopbackServer(r => (status, ""));
        var statuses = new List<StatusNotification>();

        var monitor = new ServerErrorMonitor((s, n) => statuses.Add(n), server.Url, new PelvatorMainLogger());
        // The single request asserted below is made during construction, so the monitor is
        // disposed at once.
        monitor.Dispose();

        Assert.Equal("/rest-proxy/api/agent/healthcheck", server.Requests.Single().Path);
        Assert.Equal(expected, statuses.Single().State);
    }

    [Fact]
    public void SystemStatusShowsTheMostUrgentLatestState()
    {
        var system = new SystemStatusProvider(new PelvatorMainLogger());
        var raised = new List<(StatusState, string)>();
        // State is read inside the handler, so each entry records the state at the moment it was
        // raised.
        system.SystemStatusChanged += (s, text) => raised.Add((system.State, text));
        object server = new(), components = new();

        system.OnStatusNotification(server, new StatusNotification(StatusState.Error, "Server error"));
        system.OnStatusNotification(components, new StatusNotification(StatusState.Recording, "rec"));
        system.OnStatusNotification(server, new StatusNotification(StatusState.Clear, ""));
        system.OnStatusNotification(components, new StatusNotification(StatusState.Clear, ""));

        // An unchanged status is raised again: the tray and the center subscribe after the first poll.
        Assert.Equal(new[] { (StatusState.Error, "Server error"), (StatusState.Error, "Server error"), (StatusState.Recording, "rec"), (StatusState.Clear, "") }, raised);
    }

    // Nothing else turns the package manager on: the start raises the state AgentEnabled.json keeps.
    [Fact]
    public void TheStartRaisesTheAgentStateOfAgentEnabledJson()
    {
        var logger = new PelvatorMainLogger();
        var center = new PelvatorCenterService(new NotificationService(logger));
        // Nothing listens on port 1, so the listener's calls fail without reaching a server.
        center.Initialize(logger, new RemoteConfigurationListener(logger, NewConfiguration("http://127.0.0.1:1"), (s, n) => { }), "");
        var raised = new List<bool>();
        center.AgentStartStopCalled += (s, enabled) => raised.Add(enabled);
        var file = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", "AgentEnabled.json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // With no file, the start raises true.
        File.Delete(file);

        center.AgentStartStopMessageOnStart();
        // A file holding false makes the next start raise false.
        File.WriteAllText(file, "false");
        center.AgentStartStopMessageOnStart();
        File.Delete(file);

        Assert.Equal(new[] { true, false }, raised);
    }
}

public sealed class WindowsFactAttribute : FactAttribute
{
    public WindowsFactAttribute()
    {
        // Setting Skip in the constructor reports the test as skipped rather than failed.
        if (!OperatingSystem.IsWindows()) Skip = "needs Windows";
    }
}

public sealed class WindowsTheoryAttribute : TheoryAttribute
{
    public WindowsTheoryAttribute()
    {
        if (!OperatingSystem.IsWindows()) Skip = "needs Windows";
    }
}
