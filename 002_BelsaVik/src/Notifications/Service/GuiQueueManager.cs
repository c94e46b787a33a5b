using GarleVik.Log;

namespace BelsaVik.Notifications.Service;

// Smallest shape until the BelsaVik UI issue lands.
public class GuiQueueManager
{
    private readonly ILogger _logger;

    public GuiQueueManager(ILogger logger)
    {
        _logger = logger;
    }
}
