/*
 * Reports whole-machine memory figures. The constructor reads installed RAM from WMI once through
 * getRAMsize and keeps it in totalRam, so a RAM change is not seen until a new instance is built.
 * Publish walks every monitored process, averages its MemoryUsage and MemoryUsagePrivate over
 * their own sample counters, and sums each into a separate total. It then sends three Total
 * records: the two sums and the stored RAM figure.
 */
using GarleVik.Log;
using TalvaNor.Database.Models;
using TalvaNor.Monitor;
using TalvaNor.Monitor.User;
using TalvaNor.Pusher;
using TalvaNor.Remote.AgentMonitor;
using System;
using System.Management;


namespace TalvaNor.Metrics
{
    /// <summary>
    /// Publishes summed memory for all processes, both the MemoryUsage and the private-bytes
    /// figures, along with installed RAM.
    /// </summary>
    public class ProcessMetricsMemoryAll : VictoriaBaseMetrics
    {
        const int MB = 1024;
        private readonly ProcessMonitor _monitor;

        /// <summary>
        /// Set only in the constructor, so every Publish sends the same value.
        /// </summary>
        double totalRam;

        public ProcessMetricsMemoryAll(Monitor.Monitor monitor, string activeUser, ILogger logger) : base(logger)
        {
            _monitor = (ProcessMonitor)monitor;
            // getRAMsize already divides bytes by 1024 once; dividing again gives bytes/1024²,
            // e.g. 17179869184 bytes becomes 16384.
            totalRam = getRAMsize() / MB;
        }

        public override void Update()
        {
        }

        public override void Publish(double timestamp)
        {
            if (!HmOptions.EnableHmMemoryUsageGb ?? false)
            {
                return;
            }

            // Both sums restart at 0 on each call, so with no processes the first two records
            // carry 0.
            decimal procPublic = 0, procPrivate = 0;

            foreach (var process in _monitor.AllProcess)
            {
                // The two figures are averaged over separate sample counters, CounterMemory and
                // CounterMemoryPrivate.
                decimal memory_usagePublic = process.MemoryUsage / process._processAvgUtil.CounterMemory;
                decimal memory_usagePrivate = process.MemoryUsagePrivate / process._processAvgUtil.CounterMemoryPrivate;

                procPublic += memory_usagePublic;
                procPrivate += memory_usagePrivate;
            }

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_all,
                MetricType = MetricType.processes,
                ApplicationName = ResourceTotalName,
                Value = (double)procPublic,
                ResourceMetric = ResourceMetric.Total,
                Timestamp = timestamp,
            });

            // The fixed application name is what separates this record from the first, since
            // metric name, type and resource kind are the same.
            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_all,
                MetricType = MetricType.processes,
                ApplicationName = "Total Private Bytes",
                Value = (double)procPrivate,
                ResourceMetric = ResourceMetric.Total,
                Timestamp = timestamp,
            });


            // Sent every cycle from the value cached at construction; no WMI query happens here.
            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_all,
                MetricType = MetricType.processes,
                ApplicationName = "Total computer RAM",
                Value = totalRam,
                ResourceMetric = ResourceMetric.Total,
                Timestamp = timestamp,
            });
        }

        public override void Refresh()
        {
        }

        public override void UpdateNetworkOptimizations(bool enableFunctionSendingOptimizations)
        {
        }

        /// <summary>
        /// Queries WMI once at construction. With several Win32_ComputerSystem instances the last
        /// one wins; with none the result is 0.
        /// </summary>
        private static double getRAMsize()
        {
            // The using declarations dispose the class and its instance collection when the method
            // returns.
            using var computerSystem = new ManagementClass("Win32_ComputerSystem");
            using ManagementObjectCollection moc = computerSystem.GetInstances();
            double ram = 0;

            foreach (ManagementObject mo in moc)
            {
                // Each instance is disposed after its property is read. The byte count is divided
                // by 1024 and rounded to a whole number, e.g. 17179869184 gives 16777216.
                using (mo)
                    ram = Math.Round(Convert.ToDouble(mo.Properties["TotalPhysicalMemory"].Value) / MB, 0);
            }

            return ram;
        }
    }
}
