/*
 * Polls the server's agent healthcheck endpoint every five minutes and sets or clears the base
 * class's error state from the result. The constructor makes the first call synchronously. Each
 * call schedules the next with Task.Delay until Dispose cancels the token. The message overrides
 * give server, monitor and browser texts, and return empty strings for the unsync and recording
 * states.
 */
namespace BelsaVik.Status.Monitors;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarleVik.Log;
using GarleVik.Network;
using BelsaVik.Configuration.Remote;
using BelsaVik.Status;

public class ServerErrorMonitor : ComponentStatusProvider, IDisposable
{
    public const string ErrorMsg = "Server error";
    public const string MonitorErrMsg = "Hardware Monitoring module is not working";
    private const string UnsyncMsg = "";
    private const string RecMsg = "";
    private const string BrowserMsg = "Please restart your PC to start using the PELVATOR.ai browser extension";
    /// <summary>
    /// 300000 ms is 5 minutes (5 × 60 × 1000).
    /// </summary>
    private const int ServerMonitorPeriodMs = 300000; // 5 min

    private string _baseUrl;
    private readonly ILogger _logger;
    private volatile bool _enabled;
    private bool _started;
    private CancellationTokenSource _cancellation;
    private RemoteConfigurationListener _listener;

    public ServerErrorMonitor(EventHandler<StatusNotification> handler, string baseUrl, ILogger logger)
        : base(handler)
    {
        _logger = logger;
        _started = false;
        _cancellation = new CancellationTokenSource();
        _enabled = true;
        _baseUrl = baseUrl;
        // The first healthcheck is a synchronous network call, so the constructor does not return
        // until it finishes or fails.
        this.CheckStatus();
    }

    /// <summary>
    /// Declared with new, so Dispose called through a ComponentStatusProvider reference runs only
    /// the base version.
    /// </summary>
    public new void Dispose()
    {
        base.Dispose();
        if (_started)
        {
            _enabled = false;
            _cancellation.Cancel();
            _cancellation.Dispose();
            _started = false;
        }
    }

    protected override string ComponentErrorMsg()
    {
        return ErrorMsg;
    }

    protected override string MonitorErrorMsg()
    {
        return MonitorErrMsg;
    }

    protected override string UnsyncErrorMsg()
    {
        return UnsyncMsg;
    }

    protected override string RecordingMsg()
    {
        return RecMsg;
    }

    protected override string BrowserSynchErrorMsg()
    {
        return BrowserMsg;
    }

    private void CheckStatus()
    {
        if (!_enabled)
        {
            return;
        }

        _started = true;

        try
        {
            // HealthcheckServerCall catches its own exceptions and returns false, so the catch
            // below handles only failures in setting or clearing the state.
            if (this.HealthcheckServerCall())
            {
                this.ClearErrorState();
            }
            else
            {
                this.SetErrorState();
            }
        }
        catch (Exception ex)
        {
            _logger.Error("Server check failed: " + ex.Message);
        }

        // The next check is scheduled even after a failed one. Once the token is cancelled,
        // OnlyOnRanToCompletion drops the continuation.
        Task.Delay(ServerMonitorPeriodMs, _cancellation.Token)
        .ContinueWith(task => this.CheckStatus(), TaskContinuationOptions.OnlyOnRanToCompletion);
    }

    private bool HealthcheckServerCall()
    {
        try
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();

            // The path is appended directly, so a base URL ending in a slash produces a double
            // slash. The request is sent with no headers.
            var httpStatusCode = RestCaller.Call(_baseUrl + "/rest-proxy/api/agent/healthcheck", headers);
            // Any status of 300 or above counts as down, redirects included. For example, 204
            // passes and 302 fails.
            if ((int)httpStatusCode >= 300)
            {
                return false;
            }

            return true;
        }
        catch (Exception exception)
        {
            _logger.Error("Healthcheck call resulted in error: " + exception.Message);
            // Exceptions such as connection failures count the same as an error status, so the
            // caller sets the error state.
            return false;
        }
    }
}
