/*
 * Publishes CPU usage for the monitor's PelvatorSpecific processes. Each process's CPUUsage
 * divided by its CPU counter is saved as a top entry capped at 100. The uncapped values are summed
 * into one Total entry, which is capped at 100 afterwards. Nothing is saved when the option is
 * explicitly false.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Metrics;

public class ProcessMetricsCpu : VictoriaBaseMetrics
{
    private readonly ProcessMonitor _monitor;

    public ProcessMetricsCpu(Monitor.Monitor monitor, string activeUser, ILogger logger, int threshold) : base(logger,
        threshold)
    {
        _monitor = (ProcessMonitor) monitor;
    }
        
    public override void Update()
    {
    }

    public override void Publish(double timestamp)
    {
        if (!HmOptions.EnableHmCpuUsagePercentPelvatorProcess ?? false)
        {
            return;
        }

        decimal total = 0;
        foreach (var process in _monitor.PelvatorSpecific)
        {
            double value = (double) process.CPUUsage / process._processAvgUtil.CounterCpu;

            if (value > 100)
            {
                value = 100;
            }

            // Adds the raw quotient, not the capped value. Processes at 150 and 30 save entries of
            // 100 and 30, but their sum is 180, which the cap below turns into 100.
            total += process.CPUUsage / process._processAvgUtil.CounterCpu;

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_pelvator_process,
                MetricType = MetricType.cpu,
                ApplicationName = process.name,
                Value = value,
                Timestamp = timestamp,
                ResourceMetric = ResourceMetric.top
            });
        }

        // An empty process list leaves total at 0, and that Total entry is still saved.
        if (total > 100)
        {
            total = 100;
        }

        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent_pelvator_process,
            MetricType = MetricType.cpu,

            ApplicationName = ResourceTotalName,
            Value = (double) total,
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
