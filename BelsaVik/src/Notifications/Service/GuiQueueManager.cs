using System.Windows;
using GarleVik.Log;

namespace BelsaVik.Notifications.Service;

/// <summary>
/// Runs UI work on the WPF dispatcher of the application, from whatever thread asks. A failure is
/// logged.
/// </summary>
public class GuiQueueManager
{
    private readonly ILogger _logger;

    public GuiQueueManager(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Queues the work and returns at once.
    /// </summary>
    public void Enqueue(Action action)
    {
        Application.Current?.Dispatcher.InvokeAsync(() => Execute(action));
    }

    /// <summary>
    /// Runs the work and returns when it is done.
    /// </summary>
    public void Run(Action action)
    {
        Application.Current?.Dispatcher.Invoke(() => Execute(action));
    }

    private void Execute(Action action)
    {
        try
        {
            action();
        }
        catch (Exception exception)
        {
            _logger.Error(exception.ToString());
        }
    }
}
