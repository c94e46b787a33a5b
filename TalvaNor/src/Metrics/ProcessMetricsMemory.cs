/*
 * Publishes memory usage for the monitor's PelvatorSpecific processes. Each process's MemoryUsage
 * divided by its memory counter is saved as a top entry, and their sum is saved once as the Total
 * entry. Nothing is saved when the option is explicitly false.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Metrics;

public class ProcessMetricsMemory : VictoriaBaseMetrics
{
    private readonly ProcessMonitor _monitor;

    public ProcessMetricsMemory(Monitor.Monitor monitor, string activeUser, ILogger logger, int threshold) : base(
        logger, threshold)
    {
        _monitor = (ProcessMonitor) monitor;
    }

    public override void Update()
    {
    }

    public override void Publish(double timestamp)
    {
        if (!HmOptions.EnableHmMemoryUsagePercentPelvatorProcess ?? false)
        {
            return;
        }

        decimal total = 0;
        foreach (var process in _monitor.PelvatorSpecific)
        {
            // No cap is applied, either to the per-process value or to the total. Example:
            // MemoryUsage 90 with counter 3 saves 30, and a second process at 12 brings the total
            // to 42.
            decimal memory_usage = process.MemoryUsage / process._processAvgUtil.CounterMemory;

            total += memory_usage;

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_pelvator_process,
                MetricType = MetricType.mem,

                ApplicationName = process.name,
                Value = (double) memory_usage,
                ResourceMetric = ResourceMetric.top,
                Timestamp = timestamp
            });
        }

        // Saved even when the process list is empty, with a total of 0.
        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent_pelvator_process,
            MetricType = MetricType.mem,

            ApplicationName = ResourceTotalName,
            Value = (double) total,
            ResourceMetric = ResourceMetric.Total,
            Timestamp = timestamp
        });
    }

    public override void Refresh()
    {
    }

    public override void UpdateNetworkOptimizations(bool enableFunctionSendingOptimizations)
    {
    }
}
