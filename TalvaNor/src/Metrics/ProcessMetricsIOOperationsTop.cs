/*
 * Builds the IO breakdown from the ProcessMonitor's sampled counters. Each process's accumulated
 * IOUsage is divided by its own CounterIo to get a per-sample average, and these averages are
 * summed over AllProcess into the total. The first five TopIO entries above the threshold are sent
 * one by one and their averages summed, and the total minus that sum goes out as the remainder.
 * Update and Refresh are empty, so all work happens in Publish.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Metrics;

/// <summary>
/// Publishes the machine-wide IO total, the top five above the threshold, and the remainder as
/// "other".
/// </summary>
public class ProcessMetricsIOOperationsTop : VictoriaBaseMetrics
{
    private readonly ProcessMonitor _monitor;

    public ProcessMetricsIOOperationsTop(Monitor.Monitor monitor, string activeUser, ILogger logger, int threshold) :
        base(logger, threshold)
    {
        // The explicit cast requires the supplied monitor to be a ProcessMonitor; any other
        // Monitor type throws InvalidCastException here.
        _monitor = (ProcessMonitor) monitor;
    }

    public override void Update()
    {
    }

    public override void Publish(double timestamp)
    {
        // The ! applies before ??, so a null option gives null ?? false, which is false, and
        // publishing goes ahead; only an explicit false returns early.
        if (!HmOptions.EnableHmDiskUsageTop ?? false)
        {
            return;
        }

        decimal total = 0;
        double top_sum = 0;

        // No cap is applied to the IO total, so it can exceed 100.
        foreach (var proc in _monitor.AllProcess)
        {
            total += proc.IOUsage / proc._processAvgUtil.CounterIo;
        }

        // Assumes TopIO holds at least five entries.
        for (int i = 0; i < 5; i++)
        {
            var process = _monitor.TopIO[i];

            // Kept in decimal for the threshold test, then cast to double for the running sum and
            // the record.
            decimal disk_usage = process.IOUsage / process._processAvgUtil.CounterIo;

            // Filtered entries stay inside "other", because only published values are subtracted
            // from the total.
            if (disk_usage <= _threshold)
            {
                continue;
            }

            top_sum += (double) disk_usage;

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_top_5_process,
                MetricType = MetricType.IO,

                ApplicationName = process.name,
                Value = (double) disk_usage,
                ResourceMetric = ResourceMetric.top,
                Timestamp = timestamp
            });
        }

        // E.g. total 40 with published 25 and 10 gives other 5. A negative result is floored at 0.
        double other_value = (double) total - top_sum;
        if (other_value < 0)
        {
            other_value = 0;
        }

        // Both summary records are sent even when no top entry passes the threshold; other then
        // equals total.
        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent_top_5_process,
            MetricType = MetricType.IO,

            ApplicationName = ResourceTotalName,
            Value = (double) total,
            ResourceMetric = ResourceMetric.Total,
            Timestamp = timestamp
        });

        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent_top_5_process,
            MetricType = MetricType.IO,

            ApplicationName = OtherTotalName,
            Value = other_value,
            ResourceMetric = ResourceMetric.Other,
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
