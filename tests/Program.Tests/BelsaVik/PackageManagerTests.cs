using System.Diagnostics;
using BelsaVik.Configuration.Remote;
using BelsaVik.Notifications.Service;
using BelsaVik.Package;
using BelsaVik.Status;
using BelsaVik.Status.Monitors;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using Xunit;

namespace Program.Tests.BelsaVik;

// The package manager and the components monitor joined as SupervisorApp joins them.
public class PackageManagerTests
{
    private readonly ILogger _logger = new PelvatorMainLogger();
    private readonly RemoteConfigurationListener _listener;
    private readonly PackageManager _manager;

    public PackageManagerTests()
    {
        var configuration = RemoteStatusTests.NewConfiguration("http://127.0.0.1:1");
        _listener = new RemoteConfigurationListener(_logger, configuration, (s, n) => { });
        _manager = new PackageManager(_logger, configuration, _listener, new NotificationService(_logger));
    }

    [Fact]
    public void StartRunsTheComponentsOnlyWhenEnabledAndConnectedAndTerminateKeepsThemDown()
    {
        // Stand-in recorder at the path the manager computes, <base>..\recorder\ZenveRa.exe: on
        // Linux one folder "..\" in the test's folder. It writes more than a pipe holds to stdout
        // and stderr, then notes its pid and sleeps.
        var lowLevel = Path.Combine(AppContext.BaseDirectory, "..\\");
        var starts = Path.Combine(TestEnvironment.NewFolder(), "starts");
        Directory.CreateDirectory(Path.Combine(lowLevel, "recorder\\"));
        var recorder = Path.Combine(lowLevel, "recorder\\ZenveRa.exe");
        File.WriteAllText(recorder, $"#!/bin/sh\nseq 30000\nseq 30000 >&2\necho $$ >> {starts}\nexec sleep 60\n");
        File.SetUnixFileMode(recorder, UnixFileMode.UserRead | UnixFileMode.UserExecute);
        void Start()
        {
            // The processor's classpath is looked up beside the running host (dotnet here), so
            // the start ends after the recorder; SupervisorApp logs that error.
            try { _manager.Start(); } catch (DirectoryNotFoundException) { }
        }
        try
        {
            Start();
            _manager.SetAgentEnabled(true);
            _listener.GetGenericConfiguration().WorkingMode = AgentParametersDto_workingMode.Disconnected;
            Start();
            Assert.False(File.Exists(starts));

            _listener.GetGenericConfiguration().WorkingMode = AgentParametersDto_workingMode.USER_MONITORING;
            Start();
            for (var i = 0; i < 50 && !File.Exists(starts); i++) Thread.Sleep(100);
            var pid = File.ReadAllText(starts).Trim();

            _manager.Terminate();
            Thread.Sleep(1500);

            Assert.Equal(pid, File.ReadAllText(starts).Trim());
            Assert.False(Directory.Exists("/proc/" + pid));
        }
        finally
        {
            Directory.Delete(lowLevel, true);
        }
    }

    [Fact]
    public void TerminateKillsNoProcessThatThePidFileNamesButIsNotOurJava()
    {
        using var other = Process.Start("sleep", "60");
        File.WriteAllText(@"..\pid.txt", other.Id.ToString());
        try
        {
            _manager.Terminate();
            Assert.False(other.HasExited);
        }
        finally
        {
            File.Delete(@"..\pid.txt");
            other.Kill();
        }
    }

    [Fact]
    public void ComponentsMonitorReportsUnsyncWhileTheVolatileOfflineFileSaysTrue()
    {
        var states = new List<StatusState>();
        const string volatileFile = @"..\volatile_offline_configuration.json";

        File.WriteAllText(volatileFile, "True");
        new ComponentsMonitor((s, n) => states.Add(n.State), _logger, _manager, _listener).Dispose();
        File.Delete(volatileFile);
        new ComponentsMonitor((s, n) => states.Add(n.State), _logger, _manager, _listener).Dispose();

        Assert.Equal(new[] { StatusState.Unsync, StatusState.Clear }, states);
    }

    [Fact]
    public void ComponentsMonitorChecksAgainAfterACheckThatThrew()
    {
        // The first state report throws; the next check comes one 30-second period later.
        var reports = 0;
        var monitor = new ComponentsMonitor((s, n) =>
        {
            if (Interlocked.Increment(ref reports) == 1) throw new InvalidOperationException("handler");
        }, _logger, _manager, _listener);
        try
        {
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref reports) > 1, 40000));
        }
        finally
        {
            monitor.Dispose();
        }
    }
}
