namespace TalvaNor.Remote.AgentMonitor;

/// <summary>
/// Whether a record is one process, the total or the rest; shipped by member name. A record that
/// leaves it unset (the forks) is a "top" record.
/// </summary>
public enum ResourceMetric
{
    top,
    Total,
    Other
}
