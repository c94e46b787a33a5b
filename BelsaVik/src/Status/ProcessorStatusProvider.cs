using BelsaVik.Notifications.Service;

namespace BelsaVik.Status;

/// <summary>
/// Holds the processor's task-level recording state, as its heartbeat pipe reports it.
/// </summary>
public class ProcessorStatusProvider
{
    private volatile bool _recordingOn;

    public ProcessorStatusProvider(INotificationService notificationService)
    {
    }

    public void SetTaskLevelRecording(bool on)
    {
        _recordingOn = on;
    }

    public bool IsTaskLevelRecordingOn()
    {
        return _recordingOn;
    }
}
