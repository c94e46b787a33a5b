/*
 * Polls the admin server's agent-parameters endpoint every five minutes for the current user and
 * turns differences from the applied configuration into events and a log level change. Listen
 * registers a handler and runs the first poll on the caller's thread. After that, each poll
 * schedules the next through a cancellable Task.Delay continuation, and Terminate cancels that
 * chain. GetConfiguration records success or failure in _inError, which Serve maps to the base
 * class's error or clear state, and the overridden message methods supply that state's texts. The
 * constructor only logs invalid settings and keeps the configuration's generic parameters as the
 * baseline for comparisons.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using GarleVik.Configuration;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.Log;
using GarleVik.KiotaModels.Models;
using GarleVik.Network;
using GarleVik.Session;
using Environment = System.Environment;
using BelsaVik.Status;

namespace BelsaVik.Configuration.Remote;

public class RemoteConfigurationListener : ComponentStatusProvider
{
    /// <summary>
    /// 300000 ms is 5 minutes between polls.
    /// </summary>
    private const int MonitoringPeriodMs = 300000;
    private const string HostName = "host-name";
    private const string UserName = "user-name";
    private const string AgentVersion = "agent-version";
    private const string UnsyncMsg = "PELVATOR.ai - The System time is out of sync with the server. Please synchronize your system clock";
    private const string MonitorErrMsg = "Hardware Monitoring module is not working";
    private const string RecMsg = "PELVATOR.ai - Collecting data and task level recording in progress.";
    private const string BrowserMsg = "Please restart your PC to start using the PELVATOR.ai browser extension";
    private readonly string _endpoint;
    private readonly ILogger _logger;
    private CancellationTokenSource _cancellation;
    private AgentParametersDto _currentConfiguration;
    private Config _config;
    private Network _network;
    /// <summary>
    /// These are volatile because Listen, Terminate and the Task.Delay continuations access them
    /// from different threads.
    /// </summary>
    private volatile bool _enabled;
    private volatile bool _inError;

    #region Event Handlers

    public event EventHandler<AgentParametersDto> ConfigurationChanged;
    public event EventHandler<bool> IconVisibilityChanged;
    public event EventHandler<bool> IndividualDashboardVisibility;
    public event EventHandler<bool> RecorderVisibility;
    public event EventHandler<bool> ExitCalled;

    #endregion

    #region Constructors

    public RemoteConfigurationListener(ILogger logger, SupervisorConfiguration configuration, System.EventHandler<StatusNotification> handler):base(handler)
    {
        _logger = logger;
        _started = false;
        // Only logs problems, so a bad configuration does not stop construction.
        ValidateConfig(configuration);

        // This may be null. GetGenericConfiguration then supplies defaults, but GetConfiguration
        // compares against this field directly, so a null makes its comparisons throw into its
        // error path.
        _currentConfiguration = configuration.Config.GenericConfiguration;
        _config = configuration.Config;
        _network = configuration.network;
        // The user name is appended on each request, e.g. AdminUrl + "/api/agent/parameters/" +
        // "b".
        _endpoint = configuration.network.AdminUrl + "/api/agent/parameters/";
        _inError = false;
    }

    #endregion

    #region Public interface

    /// <summary>
    ///     Registers component at remote config listener to listen for changes at endpoint
    /// </summary>
    /// <param name="eventHandler">
    ///     Event Handler triggered when remote server send configuration
    /// </param>
    public void Listen(EventHandler<AgentParametersDto> eventHandler)
    {
        // Only one listening session runs at a time. A second Listen before Terminate is logged,
        // and its handler is not added.
        if(_started)
        {
            _logger.Error("Remote configuration Listener already started");
            return;
        }
        ConfigurationChanged += eventHandler;
        _started = true;
        // Each session gets a new token source because Terminate disposes the previous one.
        _cancellation = new CancellationTokenSource();
        _enabled = true;
        // The first poll runs synchronously, so Listen returns only after one request has
        // finished.
        Serve();
    }
    
    public AgentParametersDto GetGenericConfiguration()
    {
        // Supplies defaults lazily when no generic configuration was loaded. The defaults are
        // stored, so later calls return the same object.
        if (_currentConfiguration == null)
        {
            _currentConfiguration = new AgentParametersDto();
            _currentConfiguration.LogLevel = AgentParametersDto_logLevel.INFO;
            _currentConfiguration.WorkingMode = AgentParametersDto_workingMode.USER_MONITORING;
            _currentConfiguration.DynamicSettings = new();
            _currentConfiguration.StopAgent = false;
            _currentConfiguration.EnableExtension = false;
            _currentConfiguration.EnableAdminRecorder = false;
            _currentConfiguration.DisableAutoUpdate = true;
            _currentConfiguration.EnableMetricsCollection = false;
            _currentConfiguration.HideTrayIcon = false;
        }

        return _currentConfiguration;
    }

    public bool GetOfflineModeStatus()
    {
        return _network.OfflineMode;
    }

    /// <summary>
    ///     Unregister specified component at remote listener
    /// </summary>
    /// <param name="eventHandler">
    ///     Handler registered to trigger when data received
    /// </param>
    public void Terminate(EventHandler<AgentParametersDto> eventHandler)
    {
        if(_started)
        {
            ConfigurationChanged -= eventHandler;
            _enabled = false;
            // Cancelling completes the pending delay as cancelled. Its continuation still calls
            // Serve, which returns at once because _enabled is already false.
            _cancellation.Cancel();
            _cancellation.Dispose();
            _started = false;
        }
    }

    #endregion

    #region Private methods

    public void GetConfiguration()
    {
        
        try
        {
            // Keeps only the text after the last backslash, e.g. "A\b" becomes "b". A name without
            // a backslash is unchanged.
            string userName = Regex.Replace(ActiveUser.UserName, @".*\\(.*)", "$1");
            var headers = new Dictionary<string, string>
            {
            { HostName, Environment.MachineName }, 
            { UserName, userName }, 
            { AgentVersion, GetAgentVersion() }
            };
            string endpoint;
            // A non-zero lastHashcode is sent as a hashcode query parameter. This method resets it
            // to 0 whenever a configuration is received.
            if(lastHashcode==0)
            {
                endpoint = _endpoint + userName;
            }
            else
            {
                endpoint = _endpoint +userName+ "?hashcode="+lastHashcode.ToString();
            }
            // RestCaller.Call fills the configuration through an out parameter, and a null result
            // is treated as "not changed".
            HttpStatusCode statusCode = RestCaller.Call(endpoint, out AgentParametersDto configuration, headers);
            if(configuration==null)
            {
                // Falls back to the last received configuration. If none has been received yet,
                // configuration stays null and the comparisons below throw into the catch.
                configuration = lastGenericConfiguration;
                _logger.Debug("Remote configuration not changed");
            }
            else
            {
                lastGenericConfiguration = configuration;
                lastHashcode = 0;
                _logger.Debug("Remote configuration changes");
            }
            
            
            // Reaching this point means a configuration is in hand, so the error flag is cleared
            // before the comparisons.
            _inError = false;
            // By operator precedence this reads as (status OK and configuration differs) or
            // (DynamicSettings hash codes differ). A non-OK status therefore still enters the
            // block whenever the dynamic settings hash changes.
            if (HttpStatusCode.OK.Equals(statusCode) && !_currentConfiguration.Equals(configuration) || !(_currentConfiguration.DynamicSettings.GetHashCode()).Equals(configuration.DynamicSettings.GetHashCode())){
                // Each nullable setting raises its event only when present and different from the
                // applied value. An absent value raises nothing, although the assignment below
                // still replaces the baseline.
                if (configuration.LogLevel != null && configuration.LogLevel != _currentConfiguration.LogLevel)
                {
                    PelvatorMainLogger.SetLogLevel(configuration.LogLevel);
                }
        
                if (configuration.IndividualDashboardEnabled != null && configuration.IndividualDashboardEnabled != _currentConfiguration.IndividualDashboardEnabled)
                {
                    IndividualDashboardVisibility?.Invoke(this, (bool)configuration.IndividualDashboardEnabled);
                }

                if (configuration.ManageBusinessAttributesInNativeApps != null && configuration.ManageBusinessAttributesInNativeApps != _currentConfiguration.ManageBusinessAttributesInNativeApps)
                {
                    RecorderVisibility?.Invoke(this, (bool)configuration.ManageBusinessAttributesInNativeApps);
                }

                if (configuration.HideTrayIcon != null && configuration.HideTrayIcon != _currentConfiguration.HideTrayIcon)
                {
                    IconVisibilityChanged?.Invoke(this, (bool)configuration.HideTrayIcon);
                }
                
                if (configuration.StopAgent != null && configuration.StopAgent != _currentConfiguration.StopAgent)
                {
                    // Only a change to true is acted on: subscribers get the configuration first,
                    // then ExitCalled. A change to false raises nothing here.
                    if (configuration.StopAgent == true)
                    {
                        ConfigurationChanged?.Invoke(this, configuration);
                        ExitCalled?.Invoke(this, (bool)configuration.StopAgent);
                    }
                }
                // A null DynamicSettings on either side makes GetHashCode throw. The empty catch
                // keeps that from skipping the baseline update below.
                try
                {
                    if(configuration.DynamicSettings.GetHashCode() != _currentConfiguration.DynamicSettings.GetHashCode() )
                    {
                        // Together with the raise below, subscribers can get ConfigurationChanged
                        // up to three times in one poll. For example, they get it three times when
                        // StopAgent turns true and DynamicSettings also changes.
                        ConfigurationChanged?.Invoke(this, configuration);
                    }
                }
                catch
                {
                    
                }

                // This becomes the baseline for the next poll's comparisons.
                _currentConfiguration = configuration;
                ConfigurationChanged?.Invoke(this, configuration);
            }
        }
        catch (Exception exception)
        {
            _logger.Error("Get configuration error: " + exception.Message);
            // Serve reads this right after the call to set the component's error state.
            _inError = true;
        }   
        
    }

    protected override string ComponentErrorMsg()
    {
        string msg = "Server unavailable - check your Internet/VPN connection.";
        // In offline mode, the error text names that mode instead of pointing to the connection.
        if (GetOfflineModeStatus())
        {
            msg = "offline mode";
        }

        return msg;
    }

    protected override string MonitorErrorMsg()
    {
        return MonitorErrMsg;
    }

    protected override string UnsyncErrorMsg()
    {
        return UnsyncMsg;
    }

    protected override string BrowserSynchErrorMsg() 
    {
        return BrowserMsg;
    }

    protected override string RecordingMsg()
    {
        return RecMsg;
    }

    private void ValidateConfig(SupervisorConfiguration config)
    {
        try
        {
            // Each check only logs. The catch keeps an exception from any getter out of the
            // constructor, though it skips the remaining checks.
            if (string.IsNullOrEmpty(config.GetQueueHost()))
            {
                _logger.Error("Error parsing QueueHost");
            }

            if(string.IsNullOrEmpty(config.Config.UpdateConfiguration.AppDataPath))
            {
                _logger.Error("Error parsing UpdateConfiguration.AppDataPath");
            }

            if (!ValidateUri(config.Runtime.GetServerUrl()))
            {
                _logger.Error("Error parsing Runtime.ServerUrl " + config.Runtime.GetServerUrl());
            }
            
            if (!ValidateUri(config.Runtime.GetAdminUrl()))
            {
                _logger.Error("Error parsing Runtime.AdminUrl " + config.Runtime.GetAdminUrl());
            }
            
            if (!ValidateUri(config.network.ServerUrl))
            {
                _logger.Error("Error parsing Network.ServerUrl " + config.network.ServerUrl);
            }
            
            if (!ValidateUri(config.network.AdminUrl))
            {
                _logger.Error("Error parsing Network.AdminUrl " + config.network.AdminUrl);
            }
        }
        catch (Exception exception)
        {
            _logger.Error(exception.Message);
        }
    }

    /// <summary>
    /// Accepts only absolute http or https URIs. Null or relative strings give false.
    /// </summary>
    private static bool ValidateUri(string uri)
    {
        return Uri.TryCreate(uri, UriKind.Absolute, out var uriResult)
            && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
    }

    private int lastHashcode=0;
    /// <summary>
    /// The last configuration received from the server, reused when a poll returns none.
    /// </summary>
    private AgentParametersDto lastGenericConfiguration = null ;
    private bool _started;
    private void Serve()
    {
        // Ends the chain after Terminate, since the continuation of a cancelled delay still lands
        // here.
        if (!_enabled)
        {
            return;
        }

        try
        {
            
            GetConfiguration();
            if (_inError)
            {
                // Called after every poll, so the base-class state follows the latest result.
                SetErrorState();
            }
            else
            {
                ClearErrorState();
            }
           
        }
        catch (Exception exception)
        {
            _logger.Error(exception.Message);
        }
        finally
        {
            try
            {
                // Serve schedules itself again instead of looping, so no thread sits waiting
                // between polls. With TaskContinuationOptions.None the continuation runs even for
                // a cancelled delay. If _cancellation is already disposed, reading Token throws,
                // the catch logs it, and the chain ends.
                Task.Delay(MonitoringPeriodMs, _cancellation.Token).ContinueWith(task => { Serve(); }, TaskContinuationOptions.None);
            }
            catch (Exception exception)
            {
                _logger?.Info(exception.Message);
            }
        }
    }

    private string GetAgentVersion()
    {
        try
        {
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return version.Remove(version.LastIndexOf('.'));
        }
        catch (Exception exception)
        {
            _logger.Error("Unable to GetAgentVersion " + exception.Message);
            return String.Empty;
        }
    }

    #endregion
}
