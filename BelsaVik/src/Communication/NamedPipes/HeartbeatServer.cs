/*
 * Watches a monitored process through a per-user named pipe. The constructor builds the pipe name,
 * sets a 55-minute grace timestamp and starts a background thread that waits for a client and
 * reads one line at a time into shared fields. A line containing Recording toggles the recording
 * flag, and any other non-empty line is read as epoch seconds and stored in LastTimeStamp.
 * IsProcessAlive and IsRecordingOn read that state from other threads, and Started restarts the
 * grace period. Dispose sets a flag that the reading loop checks before each turn.
 */
using GarleVik.Log;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using GarleVik.Utils;

namespace BelsaVik.Communication.NamedPipes;

public class HeartbeatServer : IDisposable
{
    /// <summary>
    /// This is the grace period. With the 5-minute window in IsProcessAlive, a process that never
    /// sends a heartbeat first looks stale about 60 minutes after construction or Started.
    /// </summary>
    private readonly int _initialHeartbeatMinutes = 55;

    private readonly ILogger _logger;
    
    private readonly string _pipeName;

    private NamedPipeServerStream _pipe;

    private string _processName;

    private bool _recordingOn;

    private DateTime LastTimeStamp;

    private Thread _readingThread;

    private bool _alive = true;

    private volatile bool _disposed;

    public HeartbeatServer(ILogger logger, string processName)
    {
        this._logger = logger;
        var userName = StringUtils.Sha256Hash(Environment.UserDomainName+"\\"+Environment.UserName);
        this._pipeName = "heartbeat"+processName+"_"+userName;
        LastTimeStamp = DateTime.UtcNow.AddMinutes(_initialHeartbeatMinutes);
        _processName = processName;
        _logger.Info("Starting heartbeat"+processName);
        StartReading();
    }

    private event EventHandler<BelsaVik.Status.StatusNotification> StatusNotify;

    public void StartReading()
    {
        _readingThread = new Thread(Read);
        // As a background thread, it does not keep the process running at exit, even while it is
        // blocked waiting for a client.
        _readingThread.IsBackground = true;
        _readingThread.Start();
    }

    public string GetKillInfo()
    {
        // Message text for the case where IsProcessAlive reports false. Both times are UTC.
        return $"No Hearbeat from ProcessName: {_processName}, last heartbeat TimeStamp: {LastTimeStamp}, Time now: {DateTime.UtcNow}";
    }

    private void Read()
    {
        StreamReader reader = null;

        while (!_disposed)
        {
        // https://docs.microsoft.com/en-us/dotnet/standard/io/how-to-use-named-pipes-for-network-interprocess-communication
        
        
        
            try
            {
                // Make Connection
                _logger.Info($"From {_processName}, isConnected: {_pipe?.IsConnected}");
                // A null pipe, or one no longer connected, goes through Connect, which blocks
                // until a client attaches. If Connect fails, the turn restarts without the
                // 6-second sleep, because Connect has already slept 2 seconds.
                if (_pipe?.IsConnected != true)
                {
                    if (!Connect())
                    {
                        continue;
                    }
                }

                string heartbeat;
                
                // One reader is kept across turns so its buffered lines are not lost. It is only
                // recreated after the catch block below has dropped it along with the pipe.
                if (reader == null)
                {
                    reader = new StreamReader(_pipe);
                }

                // Blocks until the client writes a full line. A null or empty result changes
                // nothing.
                heartbeat = reader.ReadLine();

                if (!string.IsNullOrEmpty(heartbeat))
                {

                    // Matching is by substring, so a Recording line with neither start nor stop
                    // leaves the flag as it was.
                    if (heartbeat.Contains("Recording"))
                    {
                        if (heartbeat.Contains("start"))
                        {
                            _recordingOn = true;
                        }
                        else if (heartbeat.Contains("stop"))
                        {
                            _recordingOn = false;
                        }
                    }
                    else
                    {
                        // The message must parse as a number of seconds, with a dot as decimal
                        // separator whatever the machine's culture. Fractional seconds are truncated,
                        // and text that does not parse throws and resets the reader and the pipe.
                        LastTimeStamp = EpochToDateTime((long)Convert.ToDouble(heartbeat, CultureInfo.InvariantCulture));
                    
                        _logger.Debug($"Got heartbeat from {_processName}, timestamp: {LastTimeStamp}, message: {heartbeat}");
                    }
                }
            }
            catch (Exception exception)
            {
                if (reader != null)
                {
                    reader.Close();
                }
               
                reader?.Dispose();
                reader = null;
                // Closing the reader has closed the pipe as well, so the next turn creates a new one.
                _pipe?.Dispose();
                // With _pipe null, the next turn makes Connect create a fresh server pipe under
                // the same name.
                _pipe = null;
                
                _logger.Error("Error when trying to read heartbeat from "+_processName + " pipe, message: " + exception.Message);
            }
            
            // At most one line is read every 6 seconds. Lines written faster than that wait in the
            // pipe and the reader's buffer.
            Thread.Sleep(6000);
        }
    }

    public void Dispose()
    {
        // The flag is set before the pipe is closed, so the reading thread leaves its loop at the
        // next check instead of reconnecting.
        _disposed = true;
        _pipe?.Close();
        _pipe?.Dispose();
    }

    public bool IsProcessAlive()
    {
        // A process is reported dead only after two consecutive checks
        // without a heartbeat in the last 5 minutes.
        bool isProcessAlive = LastTimeStamp > DateTime.UtcNow.AddMinutes(-5);
        // After a false result, _alive is set back to true. Under continuing silence the results
        // therefore alternate true, false, true, false, one call at a time.
        if (!isProcessAlive && !_alive)
        {
            _alive = true;
            return false;
        }

        if (!isProcessAlive && _alive == true)
            _alive = false;
        else if (isProcessAlive)
            _alive = true;

        return true;
    }

    private DateTime GetLastHeartbeat()
    {
        return LastTimeStamp;
    }

    public void Started()
    {
        // Pushes LastTimeStamp 55 minutes ahead, as at construction, so IsProcessAlive reports
        // alive through a new grace period.
        LastTimeStamp = DateTime.UtcNow.AddMinutes(_initialHeartbeatMinutes);
    }

    private bool Connect()
    {
        if (_pipe == null)
        {
            _logger.Info("Create named pipe: "+_pipeName);
            // Pipe creation sits outside the try below. An exception here reaches the catch in
            // Read, which clears the pipe and tries again 6 seconds later.
            InitNamedPipe();
        }
        
        try
        {
            while (true)
            {
                try
                {
                    // Blocks the reading thread until a client opens the pipe.
                    _pipe.WaitForConnection();
                    break;
                }
                catch (IOException exception)
                {
                    // On an IOException the pipe is disconnected and the wait is retried after 2
                    // seconds. Any other exception, including one from Disconnect, reaches the
                    // outer catch, and Connect returns false.
                    Thread.Sleep(2000);
                    _pipe?.Disconnect();
                }
            }
        }
        catch (Exception exception)
        {
            Thread.Sleep(2000);
            _logger.Error($"Couldn't connect to Pipe {exception}");
            return false;
        }
        
        return true;
    }

    private void InitNamedPipe()
    {
        // Created with default settings, this allows only one server instance under this name.
        _pipe = new NamedPipeServerStream(_pipeName,
            PipeDirection.InOut);
    }
    
    /// <summary>
    /// Converts whole seconds since the Unix epoch to a UTC DateTime; for example, 3600 gives one
    /// hour past the epoch.
    /// </summary>
    private DateTime EpochToDateTime(long epoch)
    {
        // Epoch time is 1970-01-01T00:00:00Z
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(epoch);
    }

    public bool IsRecordingOn()
    {
        return _recordingOn;
    }
}
