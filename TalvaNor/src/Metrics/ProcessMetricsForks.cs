/*
 * Publishes the fork counts of the first five TopForks entries, each under its application name,
 * then clears ProcStatistics.listForFork. No option or threshold is checked.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Process;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Metrics;

public class ProcessMetricsForks : VictoriaBaseMetrics
{
    private readonly ProcessMonitor _monitor;

    public ProcessMetricsForks(Monitor.Monitor monitor, string activeUser, ILogger logger, int threshold) : base(logger,
        threshold)
    {
        _monitor = (ProcessMonitor) monitor;
    }

    public override void Update()
    {
    }

    public override void Publish(double timestamp)
    {
        // Indexes exactly five entries without checking the count, so TopForks must hold at least
        // five.
        for (int i = 0; i < 5; i++)
        {
            var process = _monitor.TopForks[i];

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_top_5_process,
                MetricType = MetricType.forks,
                ApplicationName = process.applicationName,
                Value = process.numberOfForks,
                Timestamp = timestamp
            });
        }

        // Runs only after all five saves succeed; if a read throws, the list is left as it was.
        ProcStatistics.listForFork = null;
    }

    public override void Refresh()
    {
    }

    public override void UpdateNetworkOptimizations(bool enableFunctionSendingOptimizations)
    {
    }
}
