/*
 * Runs a periodic health check of the local agent and the browser extension, and reports one state
 * through the ComponentStatusProvider base. The constructor runs the first check synchronously.
 * After that, each check schedules the next one thirty seconds later on the thread pool, until
 * Dispose cancels the token. A check takes the first matching condition in a fixed order (monitor
 * process missing, components down, clock out of sync, recording on, extension newly visible) and
 * otherwise clears the error state. It then tries to get the Firefox extension installed. The
 * message overrides supply the text the base class uses for each state.
 */
namespace BelsaVik.Status.Monitors;

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GarleVik.Extensions;
using GarleVik.FileSystem;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Network;
using GarleVik.Utils;
using BelsaVik.Configuration.Remote;
using BelsaVik.Package;
using BelsaVik.Status;

public class ComponentsMonitor : ComponentStatusProvider, IDisposable
{
    private const string ErrorMsg = "Components not working properly";
    private const string MonitorErrMsg = "Hardware Monitoring module is not working";
    private const string UnsyncMsg = "PELVATOR.ai - The System time is out of sync with the server. Please synchronize your system clock";
    private const string RecMsg = "PELVATOR.ai - Collecting data and task level recording in progress.";
    private const string BrowserMsg = "Please restart your PC to start using the PELVATOR.ai browser extension";
    /// <summary>
    /// This relative path resolves against the process's current working directory, not the
    /// executable's folder.
    /// </summary>
    private const string VolatileConfigFile = @"..\volatile_offline_configuration.json";
    /// <summary>
    /// 30000 ms gives one check every 30 seconds.
    /// </summary>
    private const int ComponentsMonitorPeriodMs = 30000;
    /// <summary>
    /// Folder names looked for under the Default profile's Extensions directory of Chrome and Edge.
    /// </summary>
    private const string ChromeExtensionId = "mfjhecbpfpgaamljbngeepkpalfddabc";
    private const string EdgeExtensionId = "manadnkdekhhfjhdkgmhnpeknbanccgn";


    private readonly ILogger _logger;
    private readonly PackageManager _packageManager;

    private string _port;
    /// <summary>
    /// Volatile because Dispose writes it while scheduled checks read it on thread-pool threads. A
    /// false value makes the next check return without rescheduling.
    /// </summary>
    private volatile bool _enabled;
    private bool _started;
    private CancellationTokenSource _cancellation;
    private readonly RemoteConfigurationListener _listener;
    /// <summary>
    /// Static, so it is resolved once per process and shared by all instances.
    /// </summary>
    private static string userProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
    private static bool EdgeLaunched = false;
    private static bool ChromeLaunched = false;
    /// <summary>
    /// Snapshot taken at construction. CheckExtensionVisable compares the live configuration
    /// against it on every later check.
    /// </summary>
    private bool _pluginVisableOnStart;

    public ComponentsMonitor(EventHandler<StatusNotification> handler, ILogger logger, PackageManager packageManager, RemoteConfigurationListener listener)
        : base(handler)
    {
        _logger = logger;
        _started = false;
        _cancellation = new CancellationTokenSource();
        _enabled = true;
        _listener = listener;
        this._packageManager = packageManager;
        // Runs before _pluginVisableOnStart is assigned. In this first check that field is still
        // false, so CheckExtensionVisable depends only on the configuration.
        this.CheckStatus();
        _pluginVisableOnStart = CheckIfPluginIsVisableInUserSpace();
    }

    /// <summary>
    /// Declared with new, so Dispose called through a ComponentStatusProvider reference runs only
    /// the base version. Calls through IDisposable or ComponentsMonitor reach this one.
    /// </summary>
    public new void Dispose()
    {
        base.Dispose();
        if (_started)
        {
            _enabled = false;
            // Cancelling the pending Task.Delay stops the continuation, which runs only when the
            // delay completes normally.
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
            // The configuration is read on each check. If reading it throws, the catch below logs
            // the error, skips every state change and RegisterExtensions, and the check is still
            // rescheduled.
            var workingMode = _listener.GetGenericConfiguration().WorkingMode;

            // In browser extension mode the component checks don't make sense.
            if (workingMode == AgentParametersDto_workingMode.BROWSER_EXTENSION && this.CheckMonitor())
            {
                // Reached only in browser-extension mode when no TalvaNor process exists.
                // CheckMonitor has already set the monitor error state, so this branch only logs.
                // If the monitor is running, the chain goes on to the clock check.
                _logger.Error("Pelvator Monitor does not work!");
            }
            else if (workingMode != AgentParametersDto_workingMode.EXPLORATORY && workingMode != AgentParametersDto_workingMode.BROWSER_EXTENSION && !CheckComponents())
            {
                // Reached in every mode except exploratory and browser-extension, when the package
                // manager reports components not running or throws. Exploratory mode goes straight
                // to the clock check.
                this.SetErrorState();
            }
            else if (this.isLocalTimeExceedServerTime())
            {
                // The clock check comes before recording and extension status, so an out-of-sync
                // clock hides those messages.
                this.SetUnsyncState();
            }
            else if (IsRecordingOn())
            {
                this.SetRecordingState();
            }
            else if (CheckExtensionVisable())
            {
                // True only when the configuration reports the plugin installed for users, and at
                // construction some running browser's profile lacked the extension.
                this.setBrowserState();
            }
            else
            {
                this.ClearErrorState();
            }

            // Runs after whichever state branch was taken. An exception earlier in the try block
            // skips it for this round.
            RegisterExtensions();
        }
        catch (Exception ex)
        {
            _logger.Error("Components check failed: " + ex.Message);
        }

        // The check reschedules itself rather than looping, also after a failed check.
        // OnlyOnRanToCompletion drops the continuation once the token is cancelled.
        Task.Delay(ComponentsMonitorPeriodMs, _cancellation.Token)
        .ContinueWith(task => this.CheckStatus(), TaskContinuationOptions.OnlyOnRanToCompletion);
    }

    private bool CheckExtensionVisable()
    {
        if (CheckIfPluginStatusVisable() && !_pluginVisableOnStart)
        {
            return true;
        }
        return false;
    }

    public bool CheckIfPluginStatusVisable()
    {
        return ConfigurationUtils.CheckPluginInstall(_listener.GetGenericConfiguration(), "User");
    }


    /// <summary>
    /// Returns false when a running browser's profile lacks the extension. For example, with
    /// Chrome's install folder present, Chrome running and no folder for ChromeExtensionId, the
    /// result is false. For Chrome and Edge only the Default profile is examined.
    /// </summary>
    private bool CheckIfPluginIsVisableInUserSpace()
    {
        string chromeExtensionPath = Path.Combine(userProfilePath, "AppData\\Local\\Google\\Chrome\\User Data\\Default\\Extensions\\" + ChromeExtensionId);
        string edgeExtensionPath = Path.Combine(userProfilePath, "AppData\\Local\\Microsoft\\Edge\\User Data\\Default\\Extensions\\" + EdgeExtensionId);
        string firefoxExtensionPath = Path.Combine(userProfilePath, "AppData\\Roaming\\Mozilla\\Firefox\\Profiles");

        if (Directory.Exists(Path.Combine(userProfilePath, "AppData\\Local\\Google\\Chrome\\")) &&
            !Directory.Exists(chromeExtensionPath) && CheckIfProcessIsLaunched("chrome"))
        {
            return false;
        }

        // Unlike the Chrome test, this does not check that Edge's user folder exists. A running
        // msedge with no extension folder is enough.
        if (!Directory.Exists(edgeExtensionPath)  && CheckIfProcessIsLaunched("msedge"))
        {
            return false;
        }

        // A missing Firefox profiles folder counts as having the extension, so Firefox alone never
        // fails this test in that case.
        if (!CheckPluginExistsFirefox(firefoxExtensionPath) && CheckIfProcessIsLaunched("firefox"))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Looks for any entry whose name contains "PELVATOR", ignoring case, in any profile's
    /// extensions folder. A missing profiles folder or any other error counts as present.
    /// </summary>
    private bool CheckPluginExistsFirefox(string pathToFirefoxProfiles)
    {
        try
        {
            string[] profileDirs = Directory.GetDirectories(pathToFirefoxProfiles);

            foreach (var profile in profileDirs)
            {
                var extensionsPath = Path.Combine(profile, "extensions");
                if (Directory.Exists(extensionsPath))
                {
                    var extensions = Directory.GetFileSystemEntries(extensionsPath);
                    foreach (var extension in extensions)
                    {
                        // GetFileSystemEntries returns both files and folders, so either kind of
                        // entry can match.
                        if (Path.GetFileName(extension).Contains("PELVATOR", StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        catch (DirectoryNotFoundException ex)
        {
            return true;
        }
        catch (Exception ex)
        {
            _logger.Error(ex.Message); // Handle any unforeseen exceptions
            return true;
        }
    }


    private bool CheckIfProcessIsLaunched(string processName)
    {
        try
        {
           // Matches processes by name without the .exe extension. Any failure in the lookup
           // counts as not running.
           return Process.GetProcessesByName(processName).Length > 0;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns true, after setting the monitor error state, when no TalvaNor process exists.
    /// </summary>
    private bool CheckMonitor()
    {
        // Process names are matched without the .exe extension. Any process with this name counts
        // as the monitor running.
        Process[] processes = Process.GetProcessesByName("TalvaNor");
        if (processes.Length == 0)
        {
            this.SetMonitorErrorState();
            return true;
        }

        return false;
    }

    private bool isLocalTimeExceedServerTime()
    {
        try
        {
            // A missing or unreadable file throws and counts as in sync. bool.TryParse ignores
            // case and surrounding whitespace, so " True " also marks the clock as ahead.
            string fileContents = System.IO.File.ReadAllText(VolatileConfigFile);
            if (!string.IsNullOrEmpty(fileContents) && bool.TryParse(fileContents, out bool exceedsServerTime) && exceedsServerTime )
            {
                _logger.Error("Local time exceeds server time. Data will be lost!");
                return true;
            }
        }
        catch (Exception ex)
        {
            return false;

        }
        return false;
    }

    private bool CheckComponents()
    {
        try
        {
            // A failure inside the package manager counts as components not running, which leads
            // to the error state in CheckStatus.
            return this._packageManager.CheckComponentsRunning();
        }
        catch (Exception ex)
        {
            return false;
        }
    }
    private bool IsRecordingOn()
    {
        try
        {
            // A failure here counts as not recording, so the check moves on to the extension test
            // instead of setting the recording state.
            return this._packageManager.IsTaskLevelRecordingOn();
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    private void RegisterExtensions()
    {
        try
        {
            // RootPath is joined without a separator, so it must already end with a backslash for
            // this path to point into its Plugins folder.
            var pluginPath = AdminRootPathProvider.RootPath + @"Plugins\PELVATOR-ai-firefox.xpi";
            var pathToFirefoxProfiles = Path.Combine(userProfilePath, "AppData\\Roaming\\Mozilla\\Firefox\\Profiles");
            _logger.Debug($"Firefox profiles {pathToFirefoxProfiles}, extension folder {pluginPath} ");

            AgentParametersDto config = _listener.GetGenericConfiguration();

            // Both conditions are required: the extension flag is enabled, and a PluginInstall
            // setting's value contains "User".
            if (_listener.GetGenericConfiguration().EnableExtension == true && ShouldInstallForUser(config, "User"))
            {
                if (!Directory.Exists(pathToFirefoxProfiles))
                {
                    _logger.Info("Firefox profiles directory not found.");
                    return;
                }
                string[] profileDirs = Directory.GetDirectories(pathToFirefoxProfiles);

                foreach (var profile in profileDirs)
                {
                    var extensionsPath = Path.Combine(profile, "extensions");
                    if (Directory.Exists(extensionsPath))
                    {
                        // The presence of this xpi file in a profile's extensions folder marks the
                        // extension as already installed there.
                        bool doInstall = !File.Exists(Path.Combine(extensionsPath, "pelvator@pelvator.ai.xpi"));
                        // Because of the short-circuit, GetAgentUpdated is consulted (and its
                        // marker file deleted) only when the extension file already exists.
                        if (doInstall || GetAgentUpdated())
                        {
                            using Process process = new()
                            {
                                StartInfo = new ProcessStartInfo()
                                {

                                    FileName = "C:\\Program Files\\Mozilla Firefox\\firefox.exe",
                                    Arguments = "\"" + pluginPath + "\"",
                                    UseShellExecute = true
                                }

                            };
                            // Starts Firefox from a fixed install path with the xpi as its
                            // argument. If that executable is missing, Start throws and the outer
                            // catch logs the message.
                            process.Start();
                            _logger.Info($"Firefox started to install the extension. {process.StartInfo}");
                            // Blocks this check's thread for 5 seconds so Firefox has time to
                            // write the file before the fallback copy.
                            Thread.Sleep(5000);
                            if (!File.Exists(Path.Combine(extensionsPath, "pelvator@pelvator.ai.xpi")))
                            {
                                _logger.Info("Profile does not contain pelvator extension :" + Path.Combine(extensionsPath, "pelvator@pelvator.ai.xpi"));
                                // Fallback: copies the xpi straight into the profile, overwriting
                                // any file of that name.
                                File.Copy(pluginPath, Path.Combine(extensionsPath, "pelvator@pelvator.ai.xpi"), true);
                            }
                            // Only the first profile that needs installing is handled per check.
                            // Other profiles wait for later checks, 30 seconds apart.
                            break;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex.Message);
        }
    }

    private bool GetAgentUpdated()
    {
        try
        {
            if (File.Exists(@"..\agentUpdated"))
            {
                // Deleting the marker makes the update signal fire once. A later call returns
                // false until the file is recreated.
                File.Delete(@"..\agentUpdated");
                return true;
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex.Message ?? "");
        }
        return false;
    }


    /// <summary>
    /// Returns true if any setting's key contains "PluginInstall" and its value contains the user
    /// string, using case-sensitive substring matches. An exception during the scan, such as a null
    /// settings list, is logged and gives false.
    /// </summary>
    private bool ShouldInstallForUser(AgentParametersDto genericConfiguration, string user)
    {
        try
        {
            foreach (SettingsDto setting in genericConfiguration.DynamicSettings)
            {
                if (setting.Key.Contains("PluginInstall") && setting.Value.Contains(user))
                {
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            this._logger.Error(ex.Message);
            return false;
        }
        return false;
    }
}
