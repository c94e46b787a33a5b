/*
 * Builds the memory breakdown in the same shape as the IO one but in decimal throughout. Each
 * process's MemoryUsage is averaged over its CounterMemory and summed over AllProcess into the
 * total. The first five TopMemory entries above the threshold are sent one by one, and the total
 * less their sum goes out as the remainder. The total is not capped, and only Publish does any
 * work.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Metrics
{
    /// <summary>
    /// Publishes the all-process memory total, the top five above the threshold, and the remainder
    /// as "other".
    /// </summary>
    public class ProcessMetricsMemoryTop : VictoriaBaseMetrics
    {
        private readonly ProcessMonitor _monitor;

        public ProcessMetricsMemoryTop(Monitor.Monitor monitor, string activeUser, ILogger logger,
            int threshold) : base(logger, threshold)
        {
            // Any monitor that is not a ProcessMonitor makes this cast throw InvalidCastException.
            _monitor = (ProcessMonitor)monitor;
        }

        public override void Update()
        {
        }

        public override void Publish(double timestamp)
        {
            // A null option leaves publishing on, because !null is null and null ?? false is
            // false.
            if (!HmOptions.EnableHmMemoryUsageTop ?? false)
            {
                return;
            }

            // The top sum is kept in decimal here, unlike the CPU and IO versions, so the subtraction
            // stays exact.
            decimal total = 0, top_sum = 0;

            foreach (var proc in _monitor.AllProcess)
            {
                total += proc.MemoryUsage / proc._processAvgUtil.CounterMemory;
            }

            // Assumes TopMemory holds at least five entries.
            for (int i = 0; i < 5; i++)
            {
                var process = _monitor.TopMemory[i];

                decimal memory_usage = process.MemoryUsage / process._processAvgUtil.CounterMemory;

                // The threshold is compared to the averaged value, the same figure that is sent,
                // unlike the network variants that test raw IOUsage.
                if (memory_usage <= _threshold)
                {
                    continue;
                }

                // Summed only after the threshold test, so a skipped entry's memory stays in the
                // remainder.
                top_sum += memory_usage;

                PusherSingleton.Save(new PelvatorMetricDB
                {
                    MetricName = MetricName.agent_top_5_process,
                    MetricType = MetricType.mem,

                    ApplicationName = process.name,
                    Value = (double)memory_usage,
                    ResourceMetric = ResourceMetric.top,
                    Timestamp = timestamp
                });
            }

            // E.g. total 8000 with top entries 3000 and 1000 gives other 4000, floored at 0.
            decimal other_value = total - top_sum;
            if (other_value < 0)
            {
                other_value = 0;
            }

            // Both summary records are sent even when no entry passes the threshold; other then
            // equals total.
            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_top_5_process,
                MetricType = MetricType.mem,

                ApplicationName = ResourceTotalName,
                Value = (double)total,
                ResourceMetric = ResourceMetric.Total,
                Timestamp = timestamp
            });

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_top_5_process,
                MetricType = MetricType.mem,

                ApplicationName = OtherTotalName,
                Value = (double)other_value,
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
}
