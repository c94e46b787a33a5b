/*
 * Publishes a top-CPU breakdown under agent_top_5_process. It saves the capped total CPU of all
 * monitored processes, up to fifteen TopCpu entries above the threshold, and an Other entry
 * holding what those entries do not cover. Nothing is saved when the option is explicitly false.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Metrics;

public class ProcessMetricsCpuTop : VictoriaBaseMetrics
{
    private readonly ProcessMonitor _monitor;
    private static int iteration;

    public ProcessMetricsCpuTop(Monitor.Monitor monitor, string activeUser, ILogger logger, int threshold) : base(logger,
        threshold)
    {
        _monitor = (ProcessMonitor) monitor;
    }

    public override void Update()
    {
    }

    public override void Publish(double timestamp)
    {
        if (!HmOptions.EnableHmCpuUsagePercentTop ?? false)
        {
            return;
        }

        decimal total = 0;
        double top_sum = 0;

        // The total is built from AllProcess, not from TopCpu, so it also covers processes that
        // never appear in the loop below.
        foreach (var proc in _monitor.AllProcess)
        {
            total += proc.CPUUsage / proc._processAvgUtil.CounterCpu;
        }

        if (total > 100)
        {
            total = 100;
        }

        // Reads up to 15 entries of TopCpu by index, highest first.
        for (int i = 0, count = Math.Min(15, _monitor.TopCpu.Count); i < count; i++)
        {
            var process = _monitor.TopCpu[i];
            double value = (double) process.CPUUsage / process._processAvgUtil.CounterCpu;
            if (value > 100)
            {
                value = 100;
            }

            // Entries at or below _threshold are neither saved nor added to top_sum, so their
            // share ends up in Other.
            if (value <= _threshold)
            {
                continue;
            }

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_top_5_process,
                MetricType = MetricType.cpu,
                ApplicationName = process.name,
                Value = value,
                Timestamp = timestamp,
                ResourceMetric = ResourceMetric.top
            });

            top_sum += value;
        }

        // Example: total 80 with entries 30, 20 and 5 and threshold 10 gives top_sum 50 and Other
        // 30.
        double other_value = (double) total - top_sum;
        // The total is capped at 100 as a whole, but entries are capped one by one. A raw total of
        // 150 capped to 100, against entries of 70 and 60, gives -30, which is clamped to 0.
        if (other_value < 0)
        {
            other_value = 0;
        }

        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent_top_5_process,
            MetricType = MetricType.cpu,

            ApplicationName = ResourceTotalName,
            Value = (double) total,
            Timestamp = timestamp,
            ResourceMetric = ResourceMetric.Total
        });

        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent_top_5_process,
            MetricType = MetricType.cpu,

            ApplicationName = OtherTotalName,
            Value = other_value,
            Timestamp = timestamp,
            ResourceMetric = ResourceMetric.Other
        });
    }

    public override void Refresh()
    {
    }

    public override void UpdateNetworkOptimizations(bool enableFunctionSendingOptimizations)
    {
    }
}
