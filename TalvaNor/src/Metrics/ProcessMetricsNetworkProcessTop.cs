/*
 * Builds the network breakdown from the monitor's network-enabled processes. Each process's
 * IOUsage is averaged over its CounterIo and divided by 1024, and positive results are summed into
 * the total. The first five TopNetwork slots are read, null slots skipped, each non-null value
 * taken off the remainder, and only those whose raw IOUsage is above the threshold sent. The
 * uncapped total and the floored remainder follow as two summary records.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Process;
using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Metrics;

/// <summary>
/// Publishes the network total, the top five above the threshold, and the remainder as "other".
/// </summary>
public class
    ProcessMetricsNetworkProcessTop : VictoriaBaseMetrics
{
    private readonly ProcessMonitor _monitor;
    private readonly ILogger _logger;

    public ProcessMetricsNetworkProcessTop(Monitor.Monitor monitor, string activeUser, ILogger logger,
        int threshold) : base(logger, threshold)
    {
        _monitor = (ProcessMonitor) monitor;
        _logger = logger;
    }

    public override void Update()
    {
    }

    public override void Publish(double timestamp)
    {
        if (!HmOptions.EnableHmNetworkUsageTopProcesses ?? false)
        {
            return;
        }

        decimal total = 0;
        double top_sum = 0;
        // The total is built from GetAllProcessWithNetwork rather than AllProcess, which the other
        // top variants use.
        foreach (var proc in _monitor.GetAllProcessWithNetwork())
        {
            // Decimal division keeps the fraction, e.g. IOUsage 6144 over CounterIo 3 gives 2048,
            // and dividing by 1024 gives 2.
            decimal process_value = proc.IOUsage / proc._processAvgUtil.CounterIo / 1024;
            // Only positive per-process values add to the total.
            if (process_value > 0)
            {
                total += process_value;
            }
        }

        // Reads five slots by index; a null slot is skipped without touching either sum.
        for (int i = 0; i < 5; i++)
        {
            var process = _monitor.TopNetwork[i];

            if (process == null)
            {
                continue;
            }

            decimal process_value = process.IOUsage / process._processAvgUtil.CounterIo / 1024;

            // Added before the threshold check, so "other" excludes even unpublished top entries,
            // unlike the CPU, IO and memory versions.
            top_sum += (double)process_value;

            // As in the per-process variant, the threshold tests raw IOUsage.
            if (process.IOUsage <= _threshold)
            {
                continue;
            }

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_top_5_process,
                MetricType = MetricType.network,

                ApplicationName = process.name,
                ResourceMetric = ResourceMetric.top,
                Value = (double)process_value,
                Timestamp = timestamp
            });
        }

        // E.g. total 30 with top values 12, 8 and 4, where the 4 was not sent, gives other 6; a
        // negative result becomes 0.
        double other_value = (double)total - top_sum;
        if (other_value < 0)
        {
            other_value = 0;
        }

        // Unlike the CPU totals, this total is not capped.
        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent_top_5_process,
            MetricType = MetricType.network,

            ApplicationName = ResourceTotalName,
            ResourceMetric = ResourceMetric.Total,
            Value = (double)total,
            Timestamp = timestamp
        });

        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent_top_5_process,
            MetricType = MetricType.network,

            ApplicationName = OtherTotalName,
            ResourceMetric = ResourceMetric.Other,
            Value = other_value,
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
