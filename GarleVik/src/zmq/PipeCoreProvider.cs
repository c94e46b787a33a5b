using ZenveRa.NamedPipes;
using GarleVik.Configuration;
using GarleVik.Log;

namespace GarleVik.zmq;

#nullable enable

/// <summary>
/// Holds a single process-wide SupervisorClient. The logger from the first call is the one it
/// keeps.
/// </summary>
public class PipeCoreProvider
{
    private static readonly object _guard = new object();

    private static SupervisorClient? _supervisorClient;
    public static SupervisorClient supervisorPipe(ILogger logger)
    {
        // The lock makes sure concurrent first callers create only one client.
        lock (_guard)
        {
            if (_supervisorClient == null)
            {
                _supervisorClient = new SupervisorClient(logger);
            }
        }
        return _supervisorClient;
    }
}
