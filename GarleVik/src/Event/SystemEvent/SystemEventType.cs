namespace GarleVik.Event.SystemEvent
{
    /// <summary>
    /// Session events, written by name.
    /// </summary>
    public enum SystemEventType
    {
        Logon,
        Logoff,
        Lock,
        Unlock
    }
}
