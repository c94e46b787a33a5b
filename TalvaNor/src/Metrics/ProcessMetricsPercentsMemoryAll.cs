/*
 * Turns all-process private memory into a share of installed RAM. The constructor reads RAM once
 * from WMI via getRAMsize and scales it into totalRam. Publish sums every process's
 * MemoryUsagePrivate averaged over CounterMemoryPrivate, divides by totalRam, multiplies by 100,
 * rounds, caps and sends a single Total record.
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
    /// Publishes all-process private memory as a percentage of installed RAM, rounded to 2 places
    /// and capped at 100.
    /// </summary>
    public class ProcessMetricsPercentsMemoryAll : VictoriaBaseMetrics
    {
        const int MB = 1024;
        private readonly ProcessMonitor _monitor;

        double totalRam;

        public ProcessMetricsPercentsMemoryAll(Monitor.Monitor monitor, string activeUser, ILogger logger) : base(
            logger)
        {
            _monitor = (ProcessMonitor)monitor;
            // Gives RAM in bytes/1024². A result of 0 would make the decimal division at publish
            // throw.
            totalRam = getRAMsize() / MB;
        }

        public override void Update()
        {
        }

        public override void Publish(double timestamp)
        {
            // Publishing goes ahead when the option is null, since !null ?? false evaluates to
            // false.
            if (!HmOptions.EnableHmMemoryUsagePercent ?? false)
            {
                return;
            }

            // Restarts at 0 on each call, so with no processes the record carries 0.
            decimal procPrivate = 0;

            foreach (var process in _monitor.AllProcess)
            {
                decimal memory_usagePrivate = process.MemoryUsagePrivate / process._processAvgUtil.CounterMemoryPrivate;

                procPrivate += memory_usagePrivate;
            }

            // E.g. 4096 against 16384 gives 25.00.
            decimal value = Math.Round(procPrivate / (decimal)totalRam * 100, 2);

            // The cap applies after rounding, e.g. 123.456 rounds to 123.46 and is then sent as
            // 100.
            if (value > 100) value = 100;

            PusherSingleton.Save(new PelvatorMetricDB
            {
                MetricName = MetricName.agent_all,
                MetricType = MetricType.processes_percents,
                ApplicationName = "Total memory percents usage",
                ResourceMetric = ResourceMetric.Total,
                Value = (double)value,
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
        /// With several Win32_ComputerSystem instances the last one's value is kept; with none the
        /// result is 0. Each value is bytes divided by 1024 and rounded, e.g. 17179869184 gives
        /// 16777216.
        /// </summary>
        private static double getRAMsize()
        {
            ManagementObjectCollection moc = new ManagementClass("Win32_ComputerSystem").GetInstances();
            double ram = 0;

            foreach (ManagementObject mo in moc)
            {
                ram = Math.Round(Convert.ToDouble(mo.Properties["TotalPhysicalMemory"].Value) / MB, 0);
            }

            return ram;
        }
    }
}
