/*
 * Publishes one network total. Update refreshes the shared ProcessMonitor, and Publish sums each
 * networked process's IO usage divided by its IO counter and by 1024, then saves that sum once as
 * a Total entry.
 */
using System;
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;
using Newtonsoft.Json;

namespace TalvaNor.Metrics;

public class NetworkMetrics : VictoriaBaseMetrics
{
    private readonly ProcessMonitor _monitor;

    public NetworkMetrics(Monitor.Monitor monitor, string activeUser, ILogger logger) : base(logger)
    {
        _monitor = (ProcessMonitor) monitor;
    }

    public override void Update()
    {
        _monitor.Update();
    }

    public override void Publish(double timestamp)
    {
        // The ! applies to the nullable option, so only an explicit false returns early. A null
        // option stays null after the !, becomes false through ??, and publishing goes ahead.
        if (!HmOptions.EnableHmNetworkUsage ?? false)
        {
            return;
        }

        decimal total = 0;

        foreach (var process in _monitor.GetAllProcessWithNetwork())
        {
            // Example: IOUsage 4096 with CounterIo 2 gives 4096 / 2 / 1024 = 2.
            decimal usage = process.IOUsage / process._processAvgUtil.CounterIo / 1024;

            total += usage;
        }

        PusherSingleton.Save(new PelvatorMetricDB
        {
            MetricName = MetricName.agent,
            MetricType = MetricType.network,

            ApplicationName = ResourceTotalName,
            ResourceMetric = ResourceMetric.Total,
            Value = Convert.ToDouble(total),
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
