namespace TalvaNor.Process;

/// <summary>
/// Forks per application since the last publish. ProcessMonitor.Update recreates the list when
/// ProcessMetricsForks has cleared it.
/// </summary>
public static class ProcStatistics
{
    public static List<ForkInfo> listForFork;
}

/// <summary>
/// Number of processes of one application started since the last publish.
/// </summary>
public class ForkInfo
{
    public string applicationName;
    public int numberOfForks;
}
