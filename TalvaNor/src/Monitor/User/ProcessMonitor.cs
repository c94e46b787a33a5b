using System.Runtime.InteropServices;
using GarleVik.Process;
using TalvaNor.Configuration;
using TalvaNor.Process;

namespace TalvaNor.Monitor.User;

/// <summary>
/// Each Update samples every process and adds, per process name, CPU in percent of the machine,
/// working set and private memory in MiB, and the disk IO and network bytes since the previous
/// sample, raising the name's counters once per sample; Refresh starts the sums over. Processes
/// started since the previous sample count as forks of their name. Names in Ignore are skipped; a
/// java process running one of the agent's jars is named by the jar.
/// </summary>
public class ProcessMonitor : Monitor
{
    /// <summary>
    /// Decimal, so byte counts divide into fractional MiB rather than being truncated.
    /// </summary>
    private const decimal MiB = 1024 * 1024;
    private const int AfInet = 2;
    private const int TcpTableOwnerPidConnections = 4;
    private const int TcpConnectionEstatsData = 1;

    private readonly List<string> _ignore;
    private readonly List<string> _executables;
    private readonly List<string> _java;
    private readonly Dictionary<string, ProcessInfo> _processes = new();
    private readonly Dictionary<string, ProcessInfo> _network = new();
    private Dictionary<int, (TimeSpan Cpu, ulong Io)> _previous;
    private DateTime _previousTime;
    private Dictionary<string, ulong> _connections = new();
    private bool _networkOptimizations;

    public ProcessMonitor(MetricsRuntimeConfiguration configuration)
    {
        _ignore = configuration.Ignore;
        _executables = configuration.Executables;
        _java = configuration.Java;
    }

    public IEnumerable<ProcessInfo> AllProcess => _processes.Values;

    public IEnumerable<ProcessInfo> PelvatorSpecific =>
        _processes.Values.Where(p => _executables.Contains(p.name) || _java.Contains(p.name));

    /// <summary>
    /// One entry per agent process name, null for a name without network traffic.
    /// </summary>
    public IList<ProcessInfo> PelvatorNetwork =>
        _executables.Concat(_java).Select(name => _network.GetValueOrDefault(name)).ToList();

    /// <summary>
    /// Each sum is divided by the number of samples, giving a per-sample mean: CPU 10 and then 30
    /// over two samples averages 20. Sampled raises the counters whenever it creates an entry, so
    /// the divisor is at least 1.
    /// </summary>
    public IList<ProcessInfo> TopCpu => Top(_processes, p => p.CPUUsage / p._processAvgUtil.CounterCpu);

    public IList<ProcessInfo> TopMemory => Top(_processes, p => p.MemoryUsage / p._processAvgUtil.CounterMemory);

    public IList<ProcessInfo> TopIO => Top(_processes, p => p.IOUsage / p._processAvgUtil.CounterIo);

    /// <summary>
    /// Padded with nulls to five entries.
    /// </summary>
    public IList<ProcessInfo> TopNetwork
    {
        get
        {
            // Sorted on every read and never trimmed; only short lists are changed, padded with
            // nulls.
            var top = Top(_network, p => p.IOUsage / p._processAvgUtil.CounterIo);
            while (top.Count < 5) top.Add(null);
            return top;
        }
    }

    public IList<ForkInfo> TopForks => ProcStatistics.listForFork.OrderByDescending(f => f.numberOfForks).ToList();

    public IEnumerable<ProcessInfo> GetAllProcessWithNetwork() => _network.Values;

    public void Update()
    {
        var now = DateTime.UtcNow;
        // Scaled by the core count, so 100 means every core was busy: 1000 ms on 4 cores gives
        // 4000, and 1000 ms of process CPU gives 25. On the first Update, _previousTime is default
        // and this value is huge, but _previous is null, so it is not used.
        var elapsed = (decimal)(now - _previousTime).TotalMilliseconds * Environment.ProcessorCount;
        var current = new Dictionary<int, (TimeSpan Cpu, ulong Io)>();
        var network = _networkOptimizations ? null : Read(SampleNetwork);
        // Several processes can share a name. Their values add into one entry, and these sets
        // raise that entry's counters only once per Update.
        var sampled = new HashSet<string>();
        var sampledNetwork = new HashSet<string>();
        // The fork list is static and shared, and it survives Refresh.
        ProcStatistics.listForFork ??= new List<ForkInfo>();

        foreach (var process in System.Diagnostics.Process.GetProcesses())
        {
            using (process)
            {
                var name = Read(() => NameOf(process));
                // A process that exits while being read gives a null name here and is skipped.
                if (name == null || _ignore.Contains(name)) continue;

                var cpu = Read(() => process.TotalProcessorTime);
                var io = Read(() => ReadIo(process));
                current[process.Id] = (cpu, io);

                var entry = Sampled(_processes, sampled, name);
                entry.MemoryUsage += Read(() => process.WorkingSet64) / MiB;
                entry.MemoryUsagePrivate += Read(() => process.PrivateMemorySize64) / MiB;

                var fork = ProcStatistics.listForFork.Find(f => f.applicationName == name);
                if (fork == null) ProcStatistics.listForFork.Add(fork = new ForkInfo { applicationName = name });

                // A pid missing from the previous sample is a newly started process. On the first
                // Update, _previous is null, so nothing counts as a fork.
                if (_previous != null && _previous.TryGetValue(process.Id, out var before))
                {
                    // Only increases count. A failed read gives 0, and a reused pid can give a
                    // smaller value; neither may produce a negative delta.
                    if (cpu > before.Cpu && elapsed > 0) entry.CPUUsage += (decimal)(cpu - before.Cpu).TotalMilliseconds / elapsed * 100;
                    if (io > before.Io) entry.IOUsage += io - before.Io;
                }
                else if (_previous != null)
                {
                    fork.numberOfForks++;
                }

                if (network != null && network.TryGetValue(process.Id, out var bytes))
                {
                    Sampled(_network, sampledNetwork, name).IOUsage += bytes;
                }
            }
        }

        // Only processes seen in this pass are kept, so a process that exits drops out of the next
        // comparison.
        _previous = current;
        _previousTime = now;
    }

    public void Refresh()
    {
        // Only the sums and counters start over. _previous, _connections and the fork list are
        // kept, so deltas continue across a Refresh.
        _processes.Clear();
        _network.Clear();
    }

    /// <summary>
    /// With the function-sending optimizations on, network counters are not sampled.
    /// </summary>
    public void UpdateNetworkOptimizations(bool enableFunctionSendingOptimizations)
    {
        _networkOptimizations = enableFunctionSendingOptimizations;
    }

    private string NameOf(System.Diagnostics.Process process)
    {
        var name = process.ProcessName;
        if (name != "java" && name != "javaw") return name;
        var commandLine = ProcessUtils.GetCommandLine(process);
        // The first jar in _java that the command line contains wins, so the order of _java
        // matters when one jar name contains another. With no match, or no command line, the
        // process keeps the java name.
        return _java.FirstOrDefault(jar => commandLine != null && commandLine.Contains(jar)) ?? name;
    }

    private static ProcessInfo Sampled(Dictionary<string, ProcessInfo> entries, HashSet<string> sampled, string name)
    {
        if (!entries.TryGetValue(name, out var entry)) entries[name] = entry = new ProcessInfo { name = name };
        if (sampled.Add(name))
        {
            entry._processAvgUtil.CounterCpu++;
            entry._processAvgUtil.CounterMemory++;
            entry._processAvgUtil.CounterMemoryPrivate++;
            entry._processAvgUtil.CounterIo++;
        }

        return entry;
    }

    private static List<ProcessInfo> Top(Dictionary<string, ProcessInfo> entries, Func<ProcessInfo, decimal> average)
    {
        return entries.Values.OrderByDescending(average).ToList();
    }

    /// <summary>
    /// A process that has exited or is closed to this user reads as 0.
    /// </summary>
    private static T Read<T>(Func<T> read)
    {
        try
        {
            return read();
        }
        catch (Exception)
        {
            return default;
        }
    }

    private static ulong ReadIo(System.Diagnostics.Process process)
    {
        // The return value is ignored. If the call fails, counters stays zeroed and the process
        // reads as 0 bytes.
        GetProcessIoCounters(process.Handle, out var counters);
        return counters.ReadTransferCount + counters.WriteTransferCount;
    }

    /// <summary>
    /// Bytes in and out per process id on its IPv4 TCP connections since the previous sample, from
    /// the connections' extended statistics (collection is switched on for each connection).
    /// </summary>
    private Dictionary<int, decimal> SampleNetwork()
    {
        var bytesPerProcess = new Dictionary<int, decimal>();
        var connections = new Dictionary<string, ulong>();
        var size = 0;
        // The first call, with no buffer, only fills in the size the table needs.
        GetExtendedTcpTable(IntPtr.Zero, ref size, false, AfInet, TcpTableOwnerPidConnections, 0);
        var table = Marshal.AllocHGlobal(size);
        try
        {
            // On failure, _connections is left as it was, so the next sample still diffs against
            // the last good one.
            if (GetExtendedTcpTable(table, ref size, false, AfInet, TcpTableOwnerPidConnections, 0) != 0) return bytesPerProcess;
            var count = Marshal.ReadInt32(table);
            for (var i = 0; i < count; i++)
            {
                // The table starts with a 4-byte row count, followed by the rows back to back.
                var owned = Marshal.PtrToStructure<TcpRowOwnerPid>(table + 4 + i * Marshal.SizeOf<TcpRowOwnerPid>());
                var row = owned.Row;
                byte enableCollection = 1;
                // Collection must be switched on before the statistics can be read. A connection
                // first seen here has no previous entry, so all of its bytes so far count.
                SetPerTcpConnectionEStats(ref row, TcpConnectionEstatsData, ref enableCollection, 0, 1, 0);
                var data = new TcpEstatsDataRod();
                if (GetPerTcpConnectionEStats(ref row, TcpConnectionEstatsData, IntPtr.Zero, 0, 0, IntPtr.Zero, 0, 0,
                        ref data, 0, (uint)Marshal.SizeOf<TcpEstatsDataRod>()) != 0) continue;

                var key = $"{owned.OwningPid}:{row.LocalAddr}:{row.LocalPort}:{row.RemoteAddr}:{row.RemotePort}";
                var bytes = data.DataBytesIn + data.DataBytesOut;
                var before = _connections.GetValueOrDefault(key);
                connections[key] = bytes;
                // A counter that went down, for example on a reused key, adds 0 instead of
                // wrapping the unsigned subtraction.
                bytesPerProcess[(int)owned.OwningPid] = bytesPerProcess.GetValueOrDefault((int)owned.OwningPid) +
                                                         (bytes > before ? bytes - before : 0);
            }
        }
        finally
        {
            Marshal.FreeHGlobal(table);
        }

        // Replaced rather than merged, so closed connections are forgotten.
        _connections = connections;
        return bytesPerProcess;
    }

    /// <summary>
    /// Marshal maps these structures by position, so field order and sizes must match the native
    /// layouts exactly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct IoCounters
    {
        public ulong ReadOperationCount, WriteOperationCount, OtherOperationCount;
        public ulong ReadTransferCount, WriteTransferCount, OtherTransferCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct TcpRow
    {
        public uint State, LocalAddr, LocalPort, RemoteAddr, RemotePort;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct TcpRowOwnerPid
    {
        public TcpRow Row;
        public uint OwningPid;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct TcpEstatsDataRod
    {
        public ulong DataBytesOut, DataSegsOut, DataBytesIn, DataSegsIn, SegsOut, SegsIn;
        public uint SoftErrors, SoftErrorReason, SndUna, SndNxt, SndMax;
        public ulong ThruBytesAcked;
        public uint RcvNxt;
        public ulong ThruBytesReceived;
    }

    [DllImport("kernel32.dll")]
    private static extern bool GetProcessIoCounters(IntPtr process, out IoCounters counters);

    [DllImport("iphlpapi.dll")]
    private static extern uint GetExtendedTcpTable(IntPtr table, ref int size, bool order, int addressFamily,
        int tableClass, uint reserved);

    [DllImport("iphlpapi.dll")]
    private static extern uint SetPerTcpConnectionEStats(ref TcpRow row, int estatsType, ref byte rw, uint rwVersion,
        uint rwSize, uint offset);

    [DllImport("iphlpapi.dll")]
    private static extern uint GetPerTcpConnectionEStats(ref TcpRow row, int estatsType, IntPtr rw, uint rwVersion,
        uint rwSize, IntPtr ros, uint rosVersion, uint rosSize, ref TcpEstatsDataRod rod, uint rodVersion,
        uint rodSize);
}
