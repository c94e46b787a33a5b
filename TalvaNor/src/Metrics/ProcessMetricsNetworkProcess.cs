/*
 * Publishes per-process network usage from the monitor's PelvatorNetwork list. Each value is
 * IOUsage divided by the IO counter and by 1024, saved as a top entry; no total is saved. Nothing
 * is saved when the option is explicitly false.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Metrics;

public class ProcessMetricsNetworkProcess : VictoriaBaseMetrics
{
    private readonly ProcessMonitor _monitor;
    private readonly ILogger _logger;

    public ProcessMetricsNetworkProcess(Monitor.Monitor monitor, string activeUser, ILogger logger, int threshold) :
        base(logger, threshold)
    {
        _monitor = (ProcessMonitor) monitor;
        _logger = logger;
    }

    public override void Update()
    {
    }

    public override void Publish(double timestamp)
    {
        if (!HmOptions.EnableHmNetworkUsagePelvatorProcess ?? false)
        {
            return;
        }

        for (int i = 0; i < _monitor.PelvatorNetwork.Count; i++)
        {
            var process = _monitor.PelvatorNetwork[i];

            // Null entries are skipped. The threshold is compared with the raw IOUsage before any
            // division, and ProcessMetrics passes 0, so only positive usage gets saved.
            if (process == null || process.IOUsage <= _threshold)
            {
                continue;
            }

            // Example: IOUsage 10240 with counter 5 saves 10240 / 5 / 1024 = 2.
            decimal network_usage = process.IOUsage / process._processAvgUtil.CounterIo / 1024;

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_pelvator_process,
                MetricType = MetricType.network,

                ApplicationName = process.name,
                Value = (double) network_usage,
                ResourceMetric = ResourceMetric.top,
                Timestamp = timestamp
            });
        }
    }

    public override void Refresh()
    {
    }

    public override void UpdateNetworkOptimizations(bool enableFunctionSendingOptimizations)
    {
    }
}
