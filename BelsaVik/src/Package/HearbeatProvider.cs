/*
 * Tracks when a named process last reported in and treats it as alive while that time is under
 * five minutes old. The constructor and Started both put the stamp 55 minutes in the future, so
 * the process has about an hour before a missing heartbeat counts: 55 minutes, plus the
 * five-minute window.
 */
namespace BelsaVik.Package;

using System;

public class HearbeatProvider
{
    private readonly string _processName;
    private DateTime LastTimeStamp;
    private readonly int _initialHeartbeatMinutes = 55;

    public HearbeatProvider(string processName)
    {
        LastTimeStamp = DateTime.UtcNow.AddMinutes(_initialHeartbeatMinutes);
        _processName = processName;
    }

    public void Set(DateTime timeStamp)
    {
        this.LastTimeStamp = timeStamp;
    }

    public string GetKillInfo()
    {
        return "No Hearbeat from ProcessName: " + _processName;
    }

    public bool IsProcessAlive()
    {
        var fiveMinutesBeforeNow = DateTime.UtcNow.AddMinutes(-5);
        return this.LastTimeStamp > fiveMinutesBeforeNow;
    }

    private DateTime GetLastHeartbeat()
    {
        return this.LastTimeStamp;
    }

    public void Started()
    {
        LastTimeStamp = DateTime.UtcNow.AddMinutes(_initialHeartbeatMinutes);
    }
}
