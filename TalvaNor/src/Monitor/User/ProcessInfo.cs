namespace TalvaNor.Monitor.User;

/// <summary>
/// Sums of one process name over the samples since the last refresh; each usage is divided by its
/// counter in _processAvgUtil to give the average.
/// </summary>
public class ProcessInfo
{
    public string name;
    public decimal CPUUsage;
    public decimal MemoryUsage;
    public decimal MemoryUsagePrivate;
    public decimal IOUsage;
    public ProcessAvgUtil _processAvgUtil = new();
}

/// <summary>
/// Number of samples added to each usage of a ProcessInfo.
/// </summary>
public class ProcessAvgUtil
{
    public int CounterCpu;
    public int CounterMemory;
    public int CounterMemoryPrivate;
    public int CounterIo;
}
