using GarleVik.Log;

namespace BelsaVik.Status;

/// <summary>
/// Keeps the latest state of each provider and raises SystemStatusChanged with the text of the
/// most urgent one (empty when all are clear) on every notification, so a subscriber added after
/// the first poll still learns the status; State is the overall state while it is raised.
/// </summary>
public class SystemStatusProvider
{
    private readonly ILogger _logger;
    private readonly Dictionary<object, StatusNotification> _latest = new();
    private StatusNotification _current;

    public event EventHandler<string> SystemStatusChanged;

    public StatusState State => _current.State;

    public SystemStatusProvider(ILogger logger)
    {
        _logger = logger;
    }

    public void OnStatusNotification(object? sender, StatusNotification notification)
    {
        lock (_latest)
        {
            _latest[sender ?? this] = notification;
            var overall = _latest.Values.OrderBy(n => n.State).First();
            if (_current == null || _current.State != overall.State || _current.Message != overall.Message)
                _logger.Info($"System status: {overall.State} {overall.Message}");
            _current = overall;
            SystemStatusChanged?.Invoke(this, overall.Message);
        }
    }
}
