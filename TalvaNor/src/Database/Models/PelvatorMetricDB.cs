using TalvaNor.Remote.AgentMonitor;

namespace TalvaNor.Database.Models;

/// <summary>
/// One metric record as PusherSingleton ships it.
/// </summary>
public class PelvatorMetricDB
{
    public MetricName MetricName { get; set; }
    public MetricType MetricType { get; set; }
    public string ApplicationName { get; set; }
    public ResourceMetric ResourceMetric { get; set; }
    public double Value { get; set; }
    public double Timestamp { get; set; }
}
