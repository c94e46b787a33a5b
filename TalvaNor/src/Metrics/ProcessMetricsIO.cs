/*
 * Publishes disk IO for the monitor's PelvatorSpecific processes. Each process's IOUsage divided
 * by its IO counter is saved as a top entry, and the sum of those values is saved once as the
 * Total entry. Nothing is saved when the option is explicitly false.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Metrics;

public class ProcessMetricsIO : VictoriaBaseMetrics
{
    private readonly ProcessMonitor _monitor;

    public ProcessMetricsIO(Monitor.Monitor monitor, string activeUser, ILogger logger, int threshold) : base(logger,
        threshold)
    {
        _monitor = (ProcessMonitor) monitor;
    }

    public override void Update()
    {
    }

    public override void Publish(double timestamp)
    {
        if (!HmOptions.EnableHmDiskUsageTopPelvatorProcess ?? false)
        {
            return;
        }

        decimal total = 0;

        foreach (var process in _monitor.PelvatorSpecific)
        {
            // Unlike the network metrics, there is no division by 1024 and no cap at 100. Example:
            // IOUsage 600 with counter 3 gives 200.
            decimal disk_usage = process.IOUsage / process._processAvgUtil.CounterIo;

            total += disk_usage;

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_pelvator_process,
                MetricType = MetricType.IO,

                Value = (double) disk_usage,
                ApplicationName = process.name,
                Timestamp = timestamp,
                ResourceMetric = ResourceMetric.top
            });
        }

        // Saved even when the process list is empty, with a total of 0.
        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent_pelvator_process,
            MetricType = MetricType.IO,

            Value = (double) total,
            ApplicationName = ResourceTotalName,
            Timestamp = timestamp,
            ResourceMetric = ResourceMetric.Total
        });
    }

    public override void Refresh()
    {
    }

    public override void UpdateNetworkOptimizations(bool enableFunctionSendingOptimizations)
    {
    }
}
