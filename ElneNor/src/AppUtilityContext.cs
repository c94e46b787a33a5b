/*
 * Runs a Windows Forms application context that exits when another process with the same
 * executable name exists. Otherwise it reads the admin and server URLs from a JSON config file,
 * captures the active users once, and starts three STA worker threads. One thread polls the
 * performance-guard configuration endpoint every execution period and caches it. The second
 * periodically sends the extension status for the captured users. The third fetches the first
 * user's parameters to choose an interval in hours for requesting a GPO report. All loops run
 * while the shared volatile _active flag is true, and they reuse the user lists, headers and
 * ExtensionVersionProvider built in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autofac;
using ElneNor.Communication;
using ElneNor.Configuration;
using ElneNor.Extensions;
using ElneNor.Monitor;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Network;
using GarleVik.Session;
using GarleVik.Utils;
using Newtonsoft.Json;

namespace ElneNor;

public class AppUtilityContext : ApplicationContext
{
    private const int InitialDelayMs = 10;
    private const string HostName = "host-name";
    private const string AgentVersion = "agent-version";
    private const string UserName = "user-name";
    /// <summary>
    /// Assigned only in the constructor's retry loop and may end up null or empty; both the status
    /// and GPO threads read it as it stands, with no refresh.
    /// </summary>
    private readonly List<string> _currentUsers;
    private readonly List<string> _currentUsersAndDomain;

    private readonly string _endpoint;
    private readonly string _endpointParameters;
    private readonly int _executionPeriodMs;

    private readonly ILogger _logger;
    private readonly SessionMonitor _monitor;
    private readonly Session _session;
    private Thread _executor;
    private Thread _statusExecutor;
    private Thread _gpoExecutor;
    private const string _configPath = "../../admin_config.json";
    private const string Endpoint = "/api/agent/performance-guard/configuration";
    private const string EndpointParameters = "/api/agent/parameters/";
    private const int MinToMsFactor = 60000;
    private const int DefaultPeriodMin = 360;
    /// <summary>
    /// Read by all three worker loops; volatile so that a change made on another thread is seen at
    /// the next loop check.
    /// </summary>
    private volatile bool _active = true;
    /// <summary>
    /// Starts as an empty response so GetMonitoringParameters has something to compare against and
    /// return before any call succeeds.
    /// </summary>
    private AgentPerformanceGuardConfigurationResponse _cachedConfiguration = new();
    /// <summary>
    /// Built once, so the agent version in these headers is computed a single time, while
    /// GetParameters recomputes it on every call.
    /// </summary>
    private readonly Dictionary<string, string> _customHeaders;
    private readonly ExtensionVersionProvider _extensionVersionProvider;
    public AppUtilityContext(ILogger logger, UtilityConfiguration configuration)
    {
        _logger = logger;

        // The current process is counted too, so this branch is taken only when a second copy is
        // running.
        if (IsUtilityAppActive())
        {
            logger.Info("Activator already started");
            Environment.Exit(1);
        }
        _customHeaders = new Dictionary<string, string>
        {
            { HostName, Environment.MachineName },
            { AgentVersion, GetAgentVersion() }
        };

        // Errors from reading or parsing the config file are not caught here, so they fail
        // construction.
        GarleVik.Configuration.RuntimeConfiguration.Network config = ParseStaticNetwork();
        _endpoint = config.AdminUrl + Endpoint;
        _endpointParameters = config.AdminUrl + EndpointParameters;
        // This handler is added to a static, process-wide delegate, so it affects every
        // ServicePointManager-based HTTPS connection in the process. It accepts a certificate only
        // when there are no SSL policy errors.
        ServicePointManager.ServerCertificateValidationCallback += (_, _, _, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        _monitor = new SessionMonitor(logger);

        _session = new Session(_logger);

        // Retry logic for active users
        for (int i = 0; i < 5; i++) // Retry up to 5 times
        {
            // Up to five attempts are made. The 60-second sleep also follows the fifth failure, so
            // when no user is found the constructor blocks for about five minutes.
            _session.Update();
            _currentUsers = _session.ActiveUsers;
            _currentUsersAndDomain = _session.ActiveUsersAndDomain;
            if (_currentUsers != null && _currentUsers.Any()) break;
            Thread.Sleep(MinToMsFactor); // Wait 60 seconds
        }

        // When no user is found, the lists may be null or empty. GetGPO then has no parameters and
        // checks again every hour.
        if (_currentUsers == null || _currentUsers.Count == 0)
        {
            _logger.Error("Could not retrieve active users info");
        }

        _extensionVersionProvider = new ExtensionVersionProvider(new StatusReporter(config.ServerUrl), _logger);
        // The configured period is in minutes. A value of 0 falls back to 360, giving 360 × 60000
        // = 21,600,000 ms; a value of 15 gives 900,000 ms.
        _executionPeriodMs = (configuration.GetExecutionPeriod() != 0
            ? configuration.GetExecutionPeriod()
            : DefaultPeriodMin) * MinToMsFactor;
        // Restore mode is checked after the period is computed but before any thread starts, so
        // the process exits without monitoring.
        if (configuration.Restore())
        {
            logger.Info(
                $"Utility application started in restore mode, Version {Assembly.GetExecutingAssembly().GetName().Version}]");
            Environment.Exit(1);
        }


        logger.Info("Utility application started: [Execution " +
                    $"period={_executionPeriodMs} ms, Version {Assembly.GetExecutingAssembly().GetName().Version?.Major}" +
                    $".{Assembly.GetExecutingAssembly().GetName().Version?.Minor}" +
                    $".{Assembly.GetExecutingAssembly().GetName().Version?.Build}]");
        
        logger.Info("Attempt "+
                    $" {Assembly.GetExecutingAssembly().GetName().Version?.Build}");

        // Must come last, because the worker threads read the fields set above, such as the user
        // lists and the provider.
        Initialize();
    }


    // ReSharper disable once CognitiveComplexity
    private void Initialize()
    {
        _monitor.Start();
        _executor = new Thread(CheckApps);
        // The apartment state has to be set before Start; setting it on a thread that is already
        // running throws.
        _executor.SetApartmentState(ApartmentState.STA);
        _statusExecutor = new Thread(SendStatus);
        _gpoExecutor = new Thread(GetGPO);
        _statusExecutor.SetApartmentState(ApartmentState.STA);

        _gpoExecutor.SetApartmentState(ApartmentState.STA);
        _executor.Start();
        _statusExecutor.Start();
        _gpoExecutor.Start();

    }

    private static bool IsUtilityAppActive()
    {
        string? processName = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()?.Location);
        // A count above one means that some process other than this one uses the same executable
        // name.
        return Process.GetProcessesByName(processName).Length > 1;
    }

    private void CheckApps()
    {
        try
        {
            // The loop is inside the try, so the first exception that escapes it is logged and
            // ends this thread's polling.
            Thread.Sleep(InitialDelayMs);
            while (_active)
            {
                GetMonitoringParameters();
                // Blocks this thread for the whole period; _active is checked again only after the
                // delay.
                Task.Delay(_executionPeriodMs).Wait();
            }
        }
        catch (Exception e)
        {
            _logger.Error("CheckApps : " + e.Message);
           
        }
    }

    private void SendStatus()
    {
        while (_active)
        {
            // Passes the user lists captured at construction, which may be null.
            _extensionVersionProvider.SendStatus(_currentUsers, _currentUsersAndDomain);
            // 216,000,000 ms is 60 hours between status reports.
            Task.Delay(216000000).Wait();
        }
        
    }

    private void GetGPO()
    {
        while (_active)
        {
            // Only the first active user is queried. With no users, the null result makes the
            // interval 0.
            AgentParametersDto? genericConfiguration = _currentUsers?.Count > 0 ? GetParameters(_currentUsers.First()) : null;
            int extensionTime = GetExtensionStatusInterval(genericConfiguration);
            _logger.Debug($"Extension gpo interval : {extensionTime}");
            if (extensionTime != 0)
            {
                _extensionVersionProvider.GetGPOReport(_currentUsers, _currentUsersAndDomain);
                // The interval is in hours: 4 gives 4 × 3,600,000 = 14,400,000 ms. The product is
                // an int, so it fits only up to 596 hours.
                Task.Delay(extensionTime * 60 * 60 * 1000).Wait();
            }
            else
            {
                // With no configured interval, no report is sent and the parameters are fetched
                // again after one hour.
                Task.Delay(60 * 60 * 1000).Wait();
            }
        }
        
    }


    public AgentPerformanceGuardConfigurationResponse GetMonitoringParameters()
    {
        try
        {
            // A null response throws inside the try; the catch logs it and keeps the previous
            // cache.
            RestCaller.Call(_endpoint, out AgentPerformanceGuardConfigurationResponse? newConfiguration, _customHeaders);
            // Only these two flags are compared, so a response that differs only in other fields
            // leaves the cache unchanged.
            if (newConfiguration.LowCpuFileSearchEnabled != _cachedConfiguration.LowCpuFileSearchEnabled ||
                newConfiguration.SimplifiedFileSearchEnabled != _cachedConfiguration.SimplifiedFileSearchEnabled)
            {
                _logger.Info($"Configuration changed. {newConfiguration}");
                _cachedConfiguration = newConfiguration;
            }
        }
        catch (Exception e)
        {
            _logger.Error("GetMonitoringParameters : " + e.Message);
        }

        // On any failure this returns the previous configuration, which is the empty default
        // instance until the first change is seen.
        return _cachedConfiguration;
    }


    private static GarleVik.Configuration.RuntimeConfiguration.Config ParseConfiguration()
    {
        FileStream fs = new(_configPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using StreamReader sr = new(fs);
        string content = sr.ReadToEnd();
        return JsonConvert.DeserializeObject<GarleVik.Configuration.RuntimeConfiguration.Config>(content);
    }

    private static GarleVik.Configuration.RuntimeConfiguration.Network ParseStaticNetwork()
    {
        // FileShare.ReadWrite lets the file be opened while another process has it open for
        // writing. Disposing the reader also closes the stream.
        FileStream fs = new(PathUtil.ConfigAdminSpacePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using StreamReader sr = new(fs);
        var content = sr.ReadToEnd();
        return JsonConvert.DeserializeObject<GarleVik.Configuration.RuntimeConfiguration.Network>(content);
    }

    private string GetAgentVersion()
    {
        try
        {
            string agentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return agentVersion.Remove(agentVersion.LastIndexOf('.'));
        }
        catch (Exception ex)
        {
            // A null Version also ends up here, which makes the header value an empty string.
            _logger.Error("Unable to GetAgentVersion " + ex.Message);
            return string.Empty;
        }
    }

    private AgentParametersDto? GetParameters(string userName)
    {
        try
        {
            var parametersHeaders = new Dictionary<string, string>
            {
                { HostName, Environment.MachineName },
                { UserName, userName },
                { AgentVersion, GetAgentVersion() }
            };
                
            // The user name is both appended to the URL path and sent as a header.
            var statusCode = RestCaller.Call<AgentParametersDto>(_endpointParameters + userName, out var response,parametersHeaders);
            // A non-OK status or a null body falls through to return null, which the caller turns
            // into an interval of 0.
            if (HttpStatusCode.OK.Equals(statusCode) && response != null)
            {
                return response;
            }
        }
        catch (Exception)
        {
            _logger.Error("Cannot determine if auto update disabled Check if Offline config exist");
            // Unlike the non-OK case, an exception returns an empty DTO instead of null.
            return new AgentParametersDto();
        }

        return null;
    }

    private int GetExtensionStatusInterval(AgentParametersDto genericConfiguration)
    {
        try
        {
            if (genericConfiguration == null)
            {
                return 0;
            }

            // The first key containing this text with an integer value wins; for example, a value
            // of "24" returns 24. A null DynamicSettings throws into the catch, which also returns
            // 0.
            foreach (var item in genericConfiguration.DynamicSettings)
            {
                if (item.Key.Contains("ExtensionStatusInterval") && !string.IsNullOrEmpty(item.Value) &&
                    int.TryParse(item.Value, out int number))
                {
                    return number;
                }
            }
            return 0;
        }
        catch (Exception e)
        {
            _logger.Error(e.Message);
            return 0;
        }
    }
}
