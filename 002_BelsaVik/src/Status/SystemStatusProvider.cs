using GarleVik.Log;

namespace BelsaVik.Status;

/// <summary>
/// Keeps the latest state of each provider and raises SystemStatusChanged with the text of the
/// most urgent one (empty when all are clear) whenever that overall status changes.
/// </summary>
public class SystemStatusProvider
{
    private readonly ILogger _logger;
    private readonly Dictionary<object, StatusNotification> _latest = new();
    private StatusNotification _current;

    public event EventHandler<string> SystemStatusChanged;

    public SystemStatusProvider(ILogger logger)
    {
        _logger = logger;
    }

    public void OnStatusNotification(object? sender, StatusNotification notification)
    {
        StatusNotification overall;
        lock (_latest)
        {
            _latest[sender ?? this] = notification;
            overall = _latest.Values.OrderBy(n => n.State).First();
            if (_current != null && _current.State == overall.State && _current.Message == overall.Message)
                return;
            _current = overall;
        }

        _logger.Info($"System status: {overall.State} {overall.Message}");
        SystemStatusChanged?.Invoke(this, overall.Message);
    }
}
