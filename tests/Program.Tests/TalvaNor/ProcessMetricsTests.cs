using System.Diagnostics;
using GarleVik.Configuration;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.Log;
using Newtonsoft.Json.Linq;
using TalvaNor.Configuration;
using TalvaNor.Database.Models;
using TalvaNor.Metrics;
using TalvaNor.Monitor.User;
using TalvaNor.Remote.AgentMonitor;
using Xunit;

namespace Program.Tests.TalvaNorTests;

public class ProcessMetricsTests
{
    /// <summary>
    /// Shared by both tests and answers every request with 200, so each test clears Requests before
    /// publishing.
    /// </summary>
    private static readonly LoopbackServer Server = new(_ => (200, ""));

    static ProcessMetricsTests()
    {
        // The collector's endpoint comes from network_config.json in the admin root (here the
        // working directory), read once.
        TestEnvironment.NewFolder(enter: true);
        File.WriteAllText("network_config.json", "{\"baseUrl\":\"" + Server.Url + "\"}");
        // Forces the single read while network_config.json is in the working directory.
        ConfigurationProvider.Get();
    }

    [Fact]
    public void SampledProcessesShipToTheServer()
    {
        var self = Process.GetCurrentProcess().ProcessName;
        var config = new Config();
        config.MetricsConfiguration.Ignore.Add("tail");
        config.MetricsConfiguration.PelvatorProcesses.Executables = new List<string> { self };
        var monitor = new ProcessMonitor(new MetricsRuntimeConfiguration(config, new Network()));
        var children = new List<Process>();
        try
        {
            // Baseline sample. CPU expectations depend on the busy loop running between two
            // updates.
            monitor.Update();
            children.Add(Process.Start("tail", "-f /dev/null"));
            // Started between updates so they count as forks: three "sleep" gives forks[0] =
            // ("sleep", 3).
            for (var i = 0; i < 3; i++) children.Add(Process.Start("sleep", "30"));
            var busy = Stopwatch.StartNew();
            // Spins rather than sleeps so this process actually uses CPU; cpu[0] is expected
            // within 1..100.
            while (busy.ElapsedMilliseconds < 300) { }
            monitor.Update();
        }
        finally
        {
            // tail -f /dev/null never exits on its own, so children are killed even if an update
            // throws.
            children.ForEach(c => c.Kill());
        }

        decimal Memory(ProcessInfo p) => p.MemoryUsage / p._processAvgUtil.CounterMemory;
        // Ceiling of the third entry, so at most the top two exceed it (e.g. 41.2 gives 42).
        // TopMemory needs at least three entries.
        var threshold = (int)Math.Ceiling(Memory(monitor.TopMemory[2]));
        var expectedTop = monitor.TopMemory.Take(5).Where(p => Memory(p) > threshold).ToList();
        var expectedTotal = (double)monitor.AllProcess.Sum(Memory);
        Assert.DoesNotContain(monitor.AllProcess, p => p.name == "tail");

        var logger = new PelvatorMainLogger();
        MetadataService.SetDefaultMetadata("anna", Guid.Parse("3f2504e0-4f89-11d3-9a0c-0305e82c3301"), "host");
        VictoriaBaseMetrics.HmOptions = new HmPelvatorMetricOptions { EnableHmCpuUsagePercentTop = false };
        Server.Requests.Clear();
        foreach (var metric in new VictoriaBase[]
                 {
                     new ProcessMetricsCpu(monitor, "anna", logger, 0),
                     new ProcessMetricsMemory(monitor, "anna", logger, 0),
                     new ProcessMetricsCpuTop(monitor, "anna", logger, 0),
                     new ProcessMetricsMemoryTop(monitor, "anna", logger, threshold),
                     new ProcessMetricsForks(monitor, "anna", logger, 0)
                 })
        {
            metric.Publish(1700000000);
        }

        var shipped = Stopwatch.StartNew();
        while (Server.Requests.IsEmpty && shipped.ElapsedMilliseconds < 10000) Thread.Sleep(50);
        // Extra wait so a second request would be caught by Assert.Single; all five metrics must
        // ship together.
        Thread.Sleep(1500);
        var request = Assert.Single(Server.Requests);
        Assert.Equal("/rest-proxy/api/agent/hm", request.Path);
        Assert.Equal("3f2504e0-4f89-11d3-9a0c-0305e82c3301", request.Headers["user-uuid"]);
        var body = JObject.Parse(request.Body);
        Assert.Equal("anna", (string)body["metadata"]["clientName"]);
        var records = body["metrics"].ToObject<List<PelvatorMetricDB>>();
        Assert.All(records, r => Assert.Equal(1700000000, r.Timestamp));
        List<PelvatorMetricDB> Of(MetricName name, MetricType type) =>
            records.Where(r => r.MetricName == name && r.MetricType == type).ToList();

        // The test host's own CPU and memory, and their totals.
        var cpu = Of(MetricName.agent_pelvator_process, MetricType.cpu);
        Assert.Equal(new[] { self, "Total" }, cpu.Select(r => r.ApplicationName));
        Assert.InRange(cpu[0].Value, 1, 100);
        // Only one process is configured, so Total equals its value.
        Assert.Equal(cpu[0].Value, cpu[1].Value, 6);
        var memory = Of(MetricName.agent_pelvator_process, MetricType.mem);
        Assert.InRange(memory[0].Value, 10, 1e6);
        Assert.Equal(memory[0].Value, memory[1].Value, 6);

        // Disabled: nothing. Memory top: entries above the threshold, the total and the rest.
        Assert.Empty(Of(MetricName.agent_top_5_process, MetricType.cpu));
        var memoryTop = Of(MetricName.agent_top_5_process, MetricType.mem);
        Assert.Equal(expectedTop.Select(p => p.name).Append("Total").Append("Other"), memoryTop.Select(r => r.ApplicationName));
        Assert.Equal(expectedTotal, memoryTop[^2].Value, 6);
        // Other is the total of all processes minus the entries listed above the threshold.
        Assert.Equal(expectedTotal - (double)expectedTop.Sum(Memory), memoryTop[^1].Value, 6);
        Assert.Equal(ResourceMetric.Other, memoryTop[^1].ResourceMetric);

        var forks = Of(MetricName.agent_top_5_process, MetricType.forks);
        Assert.Equal(5, forks.Count);
        Assert.Equal(("sleep", 3.0), (forks[0].ApplicationName, forks[0].Value));

        monitor.Refresh();
        Assert.Empty(monitor.AllProcess);
    }

    [Fact]
    public void CpuTopShipsWithFewerThanFifteenProcesses()
    {
        // Every process but the test host is ignored, so the top CPU list holds one entry.
        var self = Process.GetCurrentProcess().ProcessName;
        var config = new Config();
        // Processes started after this line are not ignored, so up to 14 entries are allowed.
        config.MetricsConfiguration.Ignore.AddRange(Process.GetProcesses().Select(p => p.ProcessName).Where(n => n != self));
        var monitor = new ProcessMonitor(new MetricsRuntimeConfiguration(config, new Network()));
        monitor.Update();
        var busy = Stopwatch.StartNew();
        while (busy.ElapsedMilliseconds < 300) { }
        monitor.Update();
        Assert.InRange(monitor.TopCpu.Count, 1, 14);

        MetadataService.SetDefaultMetadata("anna", Guid.NewGuid(), "host");
        VictoriaBaseMetrics.HmOptions = new HmPelvatorMetricOptions { EnableHmCpuUsagePercentTop = true };
        Server.Requests.Clear();
        new ProcessMetricsCpuTop(monitor, "anna", new PelvatorMainLogger(), 0).Publish(1700000000);

        var shipped = Stopwatch.StartNew();
        while (Server.Requests.IsEmpty && shipped.ElapsedMilliseconds < 10000) Thread.Sleep(50);
        var records = JObject.Parse(Assert.Single(Server.Requests).Body)["metrics"].ToObject<List<PelvatorMetricDB>>();
        Assert.Equal(self, records[0].ApplicationName);
        // Total and Other are still appended when the list is short.
        Assert.Equal(new[] { "Total", "Other" }, records.Skip(records.Count - 2).Select(r => r.ApplicationName));
    }
}
