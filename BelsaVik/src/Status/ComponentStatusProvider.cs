namespace BelsaVik.Status;

/// <summary>
/// Base of the status sources: each Set*/Clear* call reports its state with the provider's own text
/// to the handler given at construction, until Dispose detaches it.
/// </summary>
public abstract class ComponentStatusProvider : IDisposable
{
    private EventHandler<StatusNotification> _handler;

    protected ComponentStatusProvider(EventHandler<StatusNotification> handler)
    {
        _handler = handler;
    }

    protected abstract string ComponentErrorMsg();
    protected abstract string MonitorErrorMsg();
    protected abstract string UnsyncErrorMsg();
    protected abstract string BrowserSynchErrorMsg();
    protected abstract string RecordingMsg();

    public void SetErrorState() => Notify(StatusState.Error, ComponentErrorMsg());

    public void ClearErrorState() => Notify(StatusState.Clear, string.Empty);

    public void SetUnsyncState() => Notify(StatusState.Unsync, UnsyncErrorMsg());

    public void SetRecordingState() => Notify(StatusState.Recording, RecordingMsg());

    public void setBrowserState() => Notify(StatusState.BrowserRestart, BrowserSynchErrorMsg());

    public void SetMonitorErrorState() => Notify(StatusState.MonitorError, MonitorErrorMsg());

    public void Dispose()
    {
        _handler = null;
    }

    private void Notify(StatusState state, string message)
    {
        _handler?.Invoke(this, new StatusNotification(state, message));
    }
}
