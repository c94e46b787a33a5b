using System.Net;
using GarleVik.Configuration;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Network;
using GarleVik.Utils;
using TalvaNor.Configuration;
using TalvaNor.Database.Models;
using TalvaNor.Metrics;
using TalvaNor.Monitor.User;

namespace TalvaNor;

/// <summary>
/// TalvaNor.exe, run in periodicals\TalvaNor: takes the user's health-monitoring settings (from the
/// server's parameters, else the config.json cache), samples the processes every sampling interval
/// and, while metrics collection is enabled, ships the metrics every shipping interval.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var user = Environment.UserName;
        PelvatorMainLogger.ConfigureLogger(Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(),
            "Public\\PelvatorCache\\logs\\talvanor_" + user + "_.log"));
        ILogger logger = new PelvatorMainLogger();

        var configuration = ConfigurationProvider.Get();
        var hm = ConfigurationProvider.ConfigurationGetter(user);
        var parameters = GetParameters(configuration.AdminUrl, user, logger);
        if (parameters != null)
        {
            var received = ConfigurationHM.TransformFromAgentStatus(parameters);
            try
            {
                if (!received.Equals(hm)) ConfigurationProvider.UpdateConfigurationHM(user, received);
            }
            catch (Exception e)
            {
                logger.Error("Health monitoring settings of " + user + " not stored: " + e.Message);
            }
            hm = received;
        }

        logger.Info("Health monitoring: " + hm.ToStringOnlyMainFields());
        VictoriaBaseMetrics.HmOptions = new HmPelvatorMetricOptions
        {
            EnableHmCpuUsagePercent = hm.EnableHmCpuUsagePercent,
            EnableHmCpuUsagePercentPelvatorProcess = hm.EnableHmCpuUsagePercentPelvatorProcess,
            EnableHmCpuUsagePercentTop = hm.EnableHmCpuUsagePercentTop,
            EnableHmMemoryUsagePercent = hm.EnableHmMemoryUsagePercent,
            EnableHmMemoryUsagePercentPelvatorProcess = hm.EnableHmMemoryUsagePercentPelvatorProcess,
            EnableHmMemoryUsageTop = hm.EnableHmMemoryUsageTop,
            EnableHmNetworkUsagePelvatorProcess = hm.EnableHmNetworkUsagePelvatorProcess,
            EnableHmNetworkUsageRound = hm.EnableHmNetworkUsageRound,
            EnableHmDiskUsagePercent = hm.EnableHmDiskUsagePercent,
            EnableHmDiskUsageTop = hm.EnableHmDiskUsageTop,
            EnableHmDiskUsageTopPelvatorProcess = hm.EnableHmDiskUsageTopPelvatorProcess,
            EnableHmMemoryUsageGb = hm.EnableHmMemoryUsageGb,
            EnableHmNetworkUsage = hm.EnableHmNetworkUsage,
            NetworkProcessesMonitorEnabled = hm.NetworkProcessesMonitorEnabled,
            EnableHmNetworkUsageTopProcesses = hm.EnableHmNetworkUsageTopProcesses
        };
        MetadataService.SetDefaultMetadata(user, parameters?.MemberUuid, Environment.MachineName);

        var metrics = new ProcessMetrics(new ProcessMonitor(configuration), user, logger, configuration.GetThreshold());
        var sampling = TimeSpan.FromSeconds(hm.HmMetricsAgentDataSamplingIntervalSeconds ?? 15);
        var shipping = TimeSpan.FromSeconds(hm.IntervalShipping ?? 15);
        var nextShipping = DateTime.UtcNow + shipping;
        while (true)
        {
            Thread.Sleep(sampling);
            try
            {
                metrics.Update();
                if (DateTime.UtcNow < nextShipping) continue;

                nextShipping += shipping;
                if (hm.EnableMetricsCollection == true) metrics.Publish(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0);

                metrics.Refresh();
            }
            catch (Exception e)
            {
                logger.Error("Metrics: " + e.Message);
            }
        }
    }

    private static AgentParametersDto GetParameters(string adminUrl, string user, ILogger logger)
    {
        try
        {
            var headers = new Dictionary<string, string> { { "host-name", Environment.MachineName }, { "user-name", user } };
            var status = RestCaller.Call(adminUrl + "/api/agent/parameters/" + user, out AgentParametersDto parameters, headers, logger);
            return HttpStatusCode.OK.Equals(status) ? parameters : null;
        }
        catch (Exception e)
        {
            logger.Error("Parameters of " + user + " not read: " + e.Message);
            return null;
        }
    }
}
