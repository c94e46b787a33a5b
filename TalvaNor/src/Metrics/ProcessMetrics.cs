/*
 * Groups the process metrics behind one VictoriaBase. The constructor builds every child metric
 * over the same monitor, and also casts that monitor to ProcessMonitor and keeps it. Update,
 * Refresh and UpdateNetworkOptimizations go straight to the monitor. Publish walks the child list,
 * so each child reads the monitor's current state in turn. The children's own Update methods are
 * not called from here.
 */
using System.Collections.Generic;
using GarleVik.Configuration.Metrics;
using GarleVik.Log;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;

namespace TalvaNor.Metrics;

public class ProcessMetrics : VictoriaBase
{
    private readonly ProcessMonitor _monitor;
    private readonly List<VictoriaBase> _metrics;

    public ProcessMetrics(Monitor.Monitor monitor, string activeUser, ILogger logger, Threshold threshold)
    {
        _monitor = (ProcessMonitor) monitor;
        // Children publish in the order they appear in this list. The network and fork metrics get
        // a threshold of 0, while the two memory-all metrics and NetworkMetrics take no threshold.
        _metrics = new List<VictoriaBase>
        {
            new ProcessMetricsCpu(monitor, activeUser, logger, threshold.CPU),
            new ProcessMetricsMemory(monitor, activeUser, logger, threshold.Memory),
            new ProcessMetricsCpuTop(monitor, activeUser, logger, threshold.CPU),
            new ProcessMetricsMemoryTop(monitor, activeUser, logger, threshold.Memory),

            new ProcessMetricsNetworkProcess(monitor, activeUser, logger, 0),
            new ProcessMetricsNetworkProcessTop(monitor, activeUser, logger, 0),

            new ProcessMetricsForks(monitor, activeUser, logger, 0),
            new ProcessMetricsIO(monitor, activeUser, logger, threshold.IO),
            new ProcessMetricsIOOperationsTop(monitor, activeUser, logger, threshold.IO),
            new ProcessMetricsMemoryAll(monitor, activeUser, logger),
            new ProcessMetricsPercentsMemoryAll(monitor, activeUser, logger),
            new NetworkMetrics(monitor, activeUser, logger)
        };
    }

    public override void Update()
    {
        _monitor.Update();
    }

    public override void Publish(double timestamp)
    {
        foreach (var metric in _metrics)
        {
            metric.Publish(timestamp);
        }
    }

    public override void Refresh()
    {
        _monitor.Refresh();
    }

    public override void UpdateNetworkOptimizations(bool enableFunctionSendingOptimizations)
    {
        _monitor.UpdateNetworkOptimizations(enableFunctionSendingOptimizations);
    }
}
