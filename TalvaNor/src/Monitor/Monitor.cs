namespace TalvaNor.Monitor;

/// <summary>
/// What the metrics are handed; each of them reads it as the ProcessMonitor it is.
/// </summary>
public abstract class Monitor
{
}
