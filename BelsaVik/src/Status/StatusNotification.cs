namespace BelsaVik.Status;

/// <summary>
/// The states a status provider reports, from the most to the least urgent (Clear last).
/// </summary>
public enum StatusState
{
    Error,
    MonitorError,
    Unsync,
    Recording,
    BrowserRestart,
    Clear
}

/// <summary>
/// One state change of a status provider, with the text the provider gives for it.
/// </summary>
public class StatusNotification : EventArgs
{
    public StatusState State { get; }
    public string Message { get; }

    public StatusNotification(StatusState state, string message)
    {
        State = state;
        Message = message;
    }
}
