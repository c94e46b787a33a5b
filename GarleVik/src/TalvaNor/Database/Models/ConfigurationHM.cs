using GarleVik.KiotaModels.Models;
using GarleVik.Utils;
using TalvaNor.Collector;

namespace TalvaNor.Database.Models;

/// <summary>
/// Per-user health-monitoring settings. Nullable flags mean a value absent from the server
/// parameters or from the JSON cache stays null rather than becoming false.
/// </summary>
public class ConfigurationHM
{ 
    /// <summary>
    /// A public field rather than a property, but Newtonsoft.Json still serializes it, so it is
    /// written to and read from the config.json cache like the properties.
    /// </summary>
    public string? LogLevel;
    public bool? EnableMetricsCollection { get; set; }
    public bool? EnableHmCpuUsagePercent { get; set; }
    public bool? EnableHmCpuUsagePercentPelvatorProcess { get; set; }
    public bool? EnableHmCpuUsagePercentTop { get; set; }
    public bool? EnableHmMemoryUsagePercent { get; set; }
    public bool? EnableHmMemoryUsageGb { get; set; }
    public bool? EnableHmMemoryUsagePercentPelvatorProcess { get; set; }
    public bool? EnableHmMemoryUsageTop { get; set; }
    public bool? EnableHmDiskUsageTopPelvatorProcess { get; set; }
    public long? NetworkLatencyTestToolsIntervalMin { get; set; }
    public string NetworkLatencyTestToolsAddresses { get; set; }
    public bool? NetworkProcessesMonitorEnabled { get; set; }
    public bool? EnableHmDiskUsagePercent { get; set; }
    public bool? EnableHmDiskUsageTop { get; set; }
    public bool? EnableHmNetworkUsage { get; set; }
    public bool? EnableHmNetworkUsageRound { get; set; }
    public bool? EnableHmNetworkUsagePelvatorProcess { get; set; }
    public bool? EnableHmNetworkUsageTopProcesses { get; set; }
    public int? IntervalShipping { get; set; }
    public long? HmMetricsAgentDataSamplingIntervalSeconds { get; set; }
    /// <summary>
    /// Every factory below sets this to VICTORIA as well, so the provider is VICTORIA unless the
    /// cached JSON holds another value.
    /// </summary>
    public MetricProvider MetricProvider = MetricProvider.VICTORIA;
    /// <summary>
    /// Splitting on ";" turns "a;b" into two entries and "" into one empty entry. A null address
    /// string throws here.
    /// </summary>
    public string[] GetNetworkLatencyAddressesAsList()
    {
        return NetworkLatencyTestToolsAddresses.Split(";");
    }
    public MetricProvider GetProvider()
    {
        return MetricProvider;
    }
    
    /// <summary>
    /// Maps server agent parameters onto the local settings. NetworkProcessesMonitorEnabled is
    /// forced to true whatever the server sends.
    /// </summary>
    public static ConfigurationHM TransformFromAgentStatus(AgentParametersDto status)
    {
        return new ConfigurationHM()
        {
            LogLevel = status.LogLevel.ToString(),
            MetricProvider = MetricProvider.VICTORIA,
            EnableMetricsCollection = status.EnableMetricsCollection,
            EnableHmCpuUsagePercent = status.EnableHmCpuUsagePercent,
            EnableHmCpuUsagePercentPelvatorProcess = status.EnableHmCpuUsagePercentPelvatorProcess,
            EnableHmCpuUsagePercentTop = status.EnableHmCpuUsagePercentTop,
            EnableHmMemoryUsagePercent = status.EnableHmMemoryUsagePercent,
            EnableHmMemoryUsageGb = status.EnableHmMemoryUsageGb,
            EnableHmMemoryUsagePercentPelvatorProcess = status.EnableHmMemoryUsagePercentPelvatorProcess,
            EnableHmMemoryUsageTop = status.EnableHmMemoryUsageTop,
            EnableHmDiskUsageTopPelvatorProcess = status.EnableHmDiskUsageTopPelvatorProcess,
            NetworkLatencyTestToolsIntervalMin = status.NetworkLatencyTestToolsIntervalMin * 60 * 1000, // Convert to milliseconds
            NetworkLatencyTestToolsAddresses = status.NetworkLatencyTestToolsAddresses,
            NetworkProcessesMonitorEnabled = true,
            EnableHmDiskUsagePercent= status.EnableHmDiskUsagePercent,
            EnableHmDiskUsageTop= status.EnableHmDiskUsageTop,
            EnableHmNetworkUsage= status.EnableHmNetworkUsage,
            EnableHmNetworkUsageRound= status.EnableHmNetworkUsageRound,
            EnableHmNetworkUsagePelvatorProcess= status.EnableHmNetworkUsagePelvatorProcess,
            EnableHmNetworkUsageTopProcesses= status.EnableHmNetworkUsageTopProcesses,
            HmMetricsAgentDataSamplingIntervalSeconds = status.HmMetricsAgentDataSamplingIntervalSeconds,
            IntervalShipping = IntervalUtil.ResolverInterval(
                status.CpuMetricsAgentDataShippingIntervalSeconds,
                status.HmMetricsAgentDataShippingIntervalSeconds)
  
        };
    }
    
    /// <summary>
    /// Local fallback used when no per-user entry exists or the cache cannot be read. Metrics
    /// collection starts disabled. Disk, network usage and process-monitor flags are left null, not
    /// false.
    /// </summary>
    public static ConfigurationHM Default()
    {
        return new ConfigurationHM()
        {
            LogLevel = "INFO",
            EnableMetricsCollection = false,
            MetricProvider = MetricProvider.VICTORIA,
            EnableHmCpuUsagePercent = true,
            EnableHmCpuUsagePercentPelvatorProcess = true,
            EnableHmCpuUsagePercentTop = true,
            EnableHmMemoryUsagePercent = true,
            EnableHmMemoryUsageGb = true,
            EnableHmMemoryUsagePercentPelvatorProcess = true,
            EnableHmMemoryUsageTop = true,
            EnableHmDiskUsageTopPelvatorProcess = true,
            NetworkLatencyTestToolsIntervalMin = 10 * 60 * 1000, // 10 minutes in milliseconds, as mapped from the server
            NetworkLatencyTestToolsAddresses = "",
            EnableHmNetworkUsagePelvatorProcess = true,
            IntervalShipping = 15,
            HmMetricsAgentDataSamplingIntervalSeconds = 15
        };
    }

    /// <summary>
    /// Equality requires the exact runtime type, so a subclass instance is never equal to a base
    /// instance.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((ConfigurationHM)obj);
    }

    /// <summary>
    /// This hash must use the same fields as Equals(ConfigurationHM).
    /// </summary>
    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(LogLevel);
        hashCode.Add((int)MetricProvider);
        hashCode.Add(EnableMetricsCollection);
        hashCode.Add(EnableHmCpuUsagePercent);
        hashCode.Add(EnableHmCpuUsagePercentPelvatorProcess);
        hashCode.Add(EnableHmCpuUsagePercentTop);
        hashCode.Add(EnableHmMemoryUsagePercent);
        hashCode.Add(EnableHmMemoryUsageGb);
        hashCode.Add(EnableHmMemoryUsagePercentPelvatorProcess);
        hashCode.Add(EnableHmMemoryUsageTop);
        hashCode.Add(EnableHmDiskUsageTopPelvatorProcess);
        hashCode.Add(NetworkLatencyTestToolsIntervalMin);
        hashCode.Add(NetworkLatencyTestToolsAddresses);
        hashCode.Add(NetworkProcessesMonitorEnabled);
        hashCode.Add(EnableHmDiskUsagePercent);
        hashCode.Add(EnableHmDiskUsageTop);
        hashCode.Add(EnableHmNetworkUsage);
        hashCode.Add(EnableHmNetworkUsageRound);
        hashCode.Add(EnableHmNetworkUsagePelvatorProcess);
        hashCode.Add(EnableHmNetworkUsageTopProcesses);
        hashCode.Add(IntervalShipping);
        hashCode.Add(HmMetricsAgentDataSamplingIntervalSeconds);
        return hashCode.ToHashCode();
    }

    /// <summary>
    /// Compares field by field. The nullable comparisons treat null == null as true and null !=
    /// false.
    /// </summary>
    protected bool Equals(ConfigurationHM other)
    {
        return LogLevel == other.LogLevel &&
               MetricProvider == other.MetricProvider &&
               EnableMetricsCollection == other.EnableMetricsCollection &&
               EnableHmCpuUsagePercent == other.EnableHmCpuUsagePercent &&
               EnableHmCpuUsagePercentPelvatorProcess == other.EnableHmCpuUsagePercentPelvatorProcess &&
               EnableHmCpuUsagePercentTop == other.EnableHmCpuUsagePercentTop &&
               EnableHmMemoryUsagePercent == other.EnableHmMemoryUsagePercent &&
               EnableHmMemoryUsageGb == other.EnableHmMemoryUsageGb &&
               EnableHmMemoryUsagePercentPelvatorProcess == other.EnableHmMemoryUsagePercentPelvatorProcess &&
               EnableHmMemoryUsageTop == other.EnableHmMemoryUsageTop &&
               EnableHmDiskUsageTopPelvatorProcess == other.EnableHmDiskUsageTopPelvatorProcess &&
               NetworkLatencyTestToolsIntervalMin == other.NetworkLatencyTestToolsIntervalMin &&
               NetworkLatencyTestToolsAddresses == other.NetworkLatencyTestToolsAddresses &&
               NetworkProcessesMonitorEnabled == other.NetworkProcessesMonitorEnabled &&
               EnableHmDiskUsagePercent == other.EnableHmDiskUsagePercent &&
               EnableHmDiskUsageTop == other.EnableHmDiskUsageTop &&
               EnableHmNetworkUsage == other.EnableHmNetworkUsage &&
               EnableHmNetworkUsageRound == other.EnableHmNetworkUsageRound &&
               EnableHmNetworkUsagePelvatorProcess == other.EnableHmNetworkUsagePelvatorProcess &&
               EnableHmNetworkUsageTopProcesses == other.EnableHmNetworkUsageTopProcesses &&
               IntervalShipping == other.IntervalShipping &&
               HmMetricsAgentDataSamplingIntervalSeconds == other.HmMetricsAgentDataSamplingIntervalSeconds;
    }
    
    /// <summary>
    /// Log summary. LogLevel, MetricProvider and the intervals are omitted.
    /// </summary>
    public string ToStringOnlyMainFields()
    {
        return  $"EnableMetricsCollection: {EnableMetricsCollection}," +
                $"EnableHmCpuUsagePercent: {EnableHmCpuUsagePercent}," +
                $"EnableHmCpuUsagePercentPelvatorProcess: {EnableHmCpuUsagePercentPelvatorProcess}," +
                $"EnableHmCpuUsagePercentTop: {EnableHmCpuUsagePercentTop}," +
                $"EnableHmMemoryUsagePercent: {EnableHmMemoryUsagePercent}," +
                $"EnableHmMemoryUsageGb: {EnableHmMemoryUsageGb}," +
                $"EnableHmMemoryUsagePercentPelvatorProcess: {EnableHmMemoryUsagePercentPelvatorProcess}," +
                $"EnableHmMemoryUsageTop: {EnableHmMemoryUsageTop}," +
                $"EnableHmDiskUsageTopPelvatorProcess: {EnableHmDiskUsageTopPelvatorProcess}," +
                $"NetworkLatencyTestToolsIntervalMin: {NetworkLatencyTestToolsIntervalMin}," +
                $"NetworkLatencyTestToolsAddresses: {NetworkLatencyTestToolsAddresses}," +
                $"NetworkProcessesMonitorEnabled: {NetworkProcessesMonitorEnabled}," +
                $"EnableHmDiskUsagePercent: {EnableHmDiskUsagePercent}," +
                $"EnableHmDiskUsageTop: {EnableHmDiskUsageTop}," +
                $"EnableHmNetworkUsage: {EnableHmNetworkUsage}," +
                $"EnableHmNetworkUsageRound: {EnableHmNetworkUsageRound}," +
                $"EnableHmNetworkUsagePelvatorProcess: {EnableHmNetworkUsagePelvatorProcess}," +
                $"EnableHmNetworkUsageTopProcesses: {EnableHmNetworkUsageTopProcesses}";
    }
}
