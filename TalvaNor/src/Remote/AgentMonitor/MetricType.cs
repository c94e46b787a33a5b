namespace TalvaNor.Remote.AgentMonitor;

/// <summary>
/// Resource a record measures; shipped by member name.
/// </summary>
public enum MetricType
{
    network,
    cpu,
    IO,
    mem,
    forks,
    processes,
    processes_percents
}
