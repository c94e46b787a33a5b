namespace TalvaNor.Remote.AgentMonitor;

/// <summary>
/// Metric family of a record; shipped by member name.
/// </summary>
public enum MetricName
{
    agent,
    agent_pelvator_process,
    agent_top_5_process,
    agent_all
}
