/*
 * Runs the supervisor. It quits at once if another copy already runs in the same Windows session.
 * Otherwise it parses command-line options, builds an Autofac container holding the logger and
 * service instances, and wires the remote configuration listener, tray, center, notification and
 * log services, broker and package manager together through events. Working-mode changes and agent
 * on/off requests flow back here and start or stop the package manager's components. Exit, reset
 * and WM_CLOSE signals all end in CleanUp, which detaches handlers, disposes services and ends the
 * process, while a timer records the current user's proxy settings hourly.
 */
using System;
using System.CommandLine;
using System.IO;
using System.Threading;
using System.Windows;
using BelsaVik.Configuration;
using BelsaVik.Configuration.Remote;
using BelsaVik.Notifications.Service;
using BelsaVik.Package;
using BelsaVik.Status;
using BelsaVik.Status.Monitors;
using BelsaVik.Ui.PelvatorCenter;
using BelsaVik.Ui.Tray;
using Autofac;
using GarleVik;
using GarleVik.Log;
using BelsaVik.Communication;
using BelsaVik.Communication.NamedPipes;
using GarleVik.KiotaModels.Models;
using GarleVik.Version;
using System.Diagnostics;
using System.Reflection;
using System.Linq;
using BelsaVik.LogManager.Service;
using System.Threading.Tasks;
using GarleVik.Models;
using Newtonsoft.Json;
using GarleVik.Utils;
using GarleVik.Network;
using System.Net;
using System.Net.Security;

namespace BelsaVik
{
    public partial class SupervisorApp : Application
    {
        private Broker _broker;
        private ServerErrorMonitor _serverErrorMonitor;
        private SupervisorConfiguration _configuration;
        private RemoteConfigurationListener _listener;

        private ILogger _logger;

        private INotificationService _notificationService;
        private IPelvatorCenterService _pelvatorCenterService;
        private ILogManagerService _logManagerService;

        private PackageManager _packageManager;
        private SystemStatusProvider _systemStatusProvider;
        private TrayController? _tray;
        private MessageFilter _messageFilter;
        /// <summary>
        /// Held in a field so the hourly proxy timer stays referenced, and keeps firing, for the
        /// life of the application.
        /// </summary>
        private System.Threading.Timer _timer; 
        /// <summary>
        /// Starts with a backslash, so OnAgentOnOff appends it by string concatenation;
        /// Path.Combine would drop the folder in front of a rooted second part.
        /// </summary>
        private const string AgentEnabledFilePath = "\\PelvatorCache\\AgentEnabled.json";

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // A second copy in the same session shuts down; the return is needed because Shutdown
            // does not stop the rest of this method from running.
            if (IsSupervisorActive())
            {
                Shutdown();
                return;
            }

            var builder = new ContainerBuilder();
            // Every type in this assembly becomes resolvable as itself and as its interfaces,
            // which is how SupervisorConfiguration is resolved below. The RegisterInstance calls
            // that follow take precedence for the same services, because Autofac uses the last
            // registration as the default.
            builder.RegisterAssemblyTypes(System.Reflection.Assembly.GetExecutingAssembly()).AsSelf().AsImplementedInterfaces().InstancePerLifetimeScope();

			var args = e.Args;
			// The default "../config.json" and the log path below are relative, so they resolve
			// against the process working directory.
			Option<string> configPathOption = new Option<string>(
						name: "--config",
						getDefaultValue: () => "../config.json",
						description: "Configuration file path");

			Option<string> overwriteConfigOption = new Option<string>(
				name: "--overwrite",
				description: "Overwrite configuration options from config.json");

			configPathOption.AddAlias("-c");
			overwriteConfigOption.AddAlias("-o");

			var rootCommand = new RootCommand("Command-line tool for Supervisor");

			rootCommand.AddOption(configPathOption);
			rootCommand.AddOption(overwriteConfigOption);
			// The handler runs inside InvokeAsync, so cmdArgs is added to the builder before
			// Build. When parsing stops early, for example on --help or a parse error, the handler
			// does not run and no SupervisorCmdArgs is registered.
			rootCommand.SetHandler(context =>
			{
				var cmdArgs = new SupervisorCmdArgs
				{
					ConfigPath = context.ParseResult.GetValueForOption(configPathOption),
					OverwriteConfigItems = context.ParseResult.GetValueForOption(overwriteConfigOption),
				};
				builder.RegisterInstance(cmdArgs);
			});
			await rootCommand.InvokeAsync(args);

			PelvatorMainLogger.ConfigureLogger(Path.Combine("..", "logs", "supervisor.log"));
            PelvatorMainLogger logger = new PelvatorMainLogger();

            builder.RegisterInstance(logger).As<ILogger>();

            // Created directly rather than resolved so the fields and the container hold the same
            // instances.
            _notificationService = new NotificationService(logger);
            GuiQueueManager guiQueueManager = new GuiQueueManager(logger);
            builder.RegisterInstance(_notificationService).As<INotificationService>().SingleInstance();

            _pelvatorCenterService = new PelvatorCenterService(_notificationService);
            builder.RegisterInstance(_pelvatorCenterService).As<IPelvatorCenterService>().SingleInstance();

            _logManagerService = new LogManagerService(logger);
            builder.RegisterInstance(_logManagerService).As<ILogManagerService>().SingleInstance();

            var msgFilter = new MessageFilter();
            builder.RegisterInstance(msgFilter);

            logger.Info("Supervisor - start");

            // appContext runs synchronously inside these blocks and keeps what later handlers need
            // in fields.
            using (var container = builder.Build())
            using (container.BeginLifetimeScope())
            {
                // Registered before appContext so that unhandled exceptions raised during the
                // wiring are logged too.
                SetupException(container.Resolve<ILogger>());
                appContext(container.Resolve<SupervisorConfiguration>(), container.Resolve<ILogger>(), container.Resolve<MessageFilter>());
            }
        }

        /// <summary>
        /// Wires the services in a fixed order: first the logger and URLs, then the configuration
        /// listener, whose events feed the tray and center service. It then fetches configuration,
        /// exits at once if that asks for a stop, logs the version, starts the broker and package
        /// manager, and ends by saving a backup configuration.
        /// </summary>
        private void appContext(SupervisorConfiguration cfg, ILogger logger, MessageFilter messageFilter)
        {
            _logger = logger;
            cfg.SetLogger(logger);
            _notificationService.SetUrls(cfg.network.AdminUrl, cfg.network.ServerUrl, cfg.network.BaseUrl);
			Thread.Sleep(200);
            _messageFilter = messageFilter;
            // Routes WM_CLOSE from the message loop to OnExit, and so to CleanUp.
            _messageFilter.WmCloseEvent += OnExit;

            // Accepts a server certificate only when validation reported no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            _configuration = cfg;
            _systemStatusProvider = new SystemStatusProvider(logger);
            // The listener reports status through the same status provider callback that the
            // server error and component monitors use, and is given OnConfigurationChange as its
            // change handler.
            _listener = new RemoteConfigurationListener(logger, cfg, _systemStatusProvider.OnStatusNotification);
            _listener.ExitCalled += OnConfigExit;
            _listener.Listen(OnConfigurationChange);
            _notificationService.SetListener(_listener);
            _pelvatorCenterService.Initialize(logger, _listener, cfg.network.BaseUrl);

            _tray = new TrayController(logger, cfg.network.ServerUrl, _listener, _notificationService);
            // Status changes reach both the tray and the center service. Restart requests from
            // either end in OnReset, and an agent start/stop request updates the tray and runs
            // OnAgentOnOff.
            _systemStatusProvider.SystemStatusChanged += _tray.OnStatusChanged;
            _listener.IndividualDashboardVisibility += _pelvatorCenterService.OnIndividualDashboardVisibilityChange;
            _listener.RecorderVisibility += _pelvatorCenterService.OnRecorderVisibilityChange;
            _systemStatusProvider.SystemStatusChanged += _pelvatorCenterService.OnStatusChanged;
            _listener.IconVisibilityChanged += _tray.OnIconChangeVisibility;
            _tray.RestartCalled += OnReset;
            _pelvatorCenterService.RestartCalled += OnReset;
            _pelvatorCenterService.AgentStartStopCalled += _tray.AgentStartStopCalled;
            _pelvatorCenterService.AgentStartStopCalled += OnAgentOnOff;
            _tray.SetOpenPelvatorCenterAction(_pelvatorCenterService.OpenPelvatorCenter);

            // Fetched before GetGenericConfiguration is read below.
            _listener.GetConfiguration();
            _configuration.Runtime?.UpdateConfigurationFile();

            var config = _listener.GetGenericConfiguration();
            // A configuration that asks to stop the agent goes through OnConfigExit with true,
            // whose CleanUp calls Environment.Exit, so none of the later startup steps run.
            if (config.StopAgent.GetValueOrDefault())
            {
                OnConfigExit(this, config.StopAgent.GetValueOrDefault());
            }

            VersionProvider.Construct(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion);
            // Falls back to INFO when the configuration sets no log level.
            PelvatorMainLogger.SetLogLevel(_listener.GetGenericConfiguration().LogLevel.GetValueOrDefault(AgentParametersDto_logLevel.INFO));

            var version = VersionProvider.Version;
            var attemptNo = "0";

            if (!string.IsNullOrEmpty(version))
            {
                attemptNo = version.Substring(Math.Max(0, version.Length - 2));
                version = version.Remove(version.Length - 2);
            }

            _logger.Info($"Supervisor version {version} attempt {attemptNo}");

            // communication start
            _broker = BrokerProvider.ConstructBroker();

            // update runtime with broker info
            if (_broker != null)
            {
                // The broker's ports are written into the runtime configuration before Serve
                // starts it.
                cfg.Runtime.UpdatePorts(_broker.PublisherPort, _broker.SubscriberPort);
                _broker.Serve();
            }

            _packageManager = new PackageManager(logger, cfg, _listener, _notificationService);
            _serverErrorMonitor = new ServerErrorMonitor(_systemStatusProvider.OnStatusNotification, cfg.network.BaseUrl, logger);

            // A due time of zero runs the first proxy check right away, then every 60 minutes on a
            // thread-pool thread.
            _timer = new System.Threading.Timer(SaveToFileProxyForCurrentUser, null, TimeSpan.Zero, TimeSpan.FromMinutes(60));

            // Blocks until the package manager's start call has returned; the center service's
            // start/stop message below is sent only after that.
            Initialize();
            Thread.Sleep(200);

            var componentMonitor = new ComponentsMonitor(_systemStatusProvider.OnStatusNotification, logger, _packageManager, _listener);


            _pelvatorCenterService.AgentStartStopMessageOnStart();

            // Saved last, once every startup step above has run.
            _configuration.Runtime.SaveBackupConfigurationFile();
        }

        /// <summary>
        /// Only logs the exception text; the handler does not keep the process alive.
        /// </summary>
        private static void SetupException(ILogger logger)
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                var ex = (Exception)e.ExceptionObject;
                logger.Error(ex.ToString());
            };
        }

        /// <summary>
        /// Timer callback. Writes the proxy for the base URL's host through JsonUtils when a system
        /// proxy is enabled and one is found. In every other case, including any exception, it
        /// deletes that file so no outdated proxy stays behind.
        /// </summary>
        private void SaveToFileProxyForCurrentUser(Object? state)
        {
            try
            {
                _logger.Info("Check proxy setting");
                if (ProxyHelper.ProxyEnabled())
                {
                    var rebexProxy = ProxyHelper.GetDefaultProxy(ProxyHelper.ExtractHost(_configuration.network.BaseUrl));
                    if (rebexProxy != null) 
                    { 
                        var proxy = new PelvatorProxy(rebexProxy.Host, rebexProxy.Port);
                        var json = JsonConvert.SerializeObject(proxy);
                        _logger.Info($"Print proxy configuration : {json}");
                        JsonUtils.SimpleWrite(proxy);
					}
					else
					{
                        JsonUtils.DeleteIfExist();
					}
                }
				else
				{
                    JsonUtils.DeleteIfExist();
                }
            }
			catch (Exception)
			{
                JsonUtils.DeleteIfExist();
            }
        }

        /// <summary>
        /// Only a true flag tears down and exits; false is ignored.
        /// </summary>
        private void OnConfigExit(object? sender, bool stop)
        {
            if (stop)
            {
                _logger.Info("Exit event received, terminating!");
                this.CleanUp();
            }
        }

        /// <summary>
        /// Switches the package manager only when the requested state differs from the current one.
        /// It then always refreshes the center and tray status and writes the flag to a JSON file;
        /// a failed write is logged and does not undo the switch.
        /// </summary>
        private async void OnAgentOnOff(object? sender, bool enabled)
        {
            if (_packageManager.GetAgentEnabled() != enabled)
            {
                _packageManager?.SetAgentEnabled(enabled);
                if (enabled)
                {
                    await StartComponents();
                }
                else
                {
                    await StopComponents();
                }
            }
            _pelvatorCenterService.OnStatusChanged(new object(), string.Empty);
            _tray.OnStatusChanged(new object(), string.Empty);

            string path = string.Empty;
            try
            {
                // With a drive of "C:\" the file is C:\Public\PelvatorCache\AgentEnabled.json. A
                // missing folder makes the write throw, which is logged.
                var volumenDrive = PathUtil.GetVolumenDriveForUsersCatalog();
                var publicFolderPath = Path.Combine(volumenDrive, "Public");
                path = publicFolderPath + AgentEnabledFilePath;
                // The file holds only the JSON literal true or false.
                var jsonString = JsonConvert.SerializeObject(enabled, Formatting.Indented);
                using (var outputFile = new StreamWriter(path))
                {
                    await outputFile.WriteAsync(jsonString);
                }
                File.WriteAllText(path, jsonString);
            }
            catch (Exception ex) 
            {
                _logger.Error($"Could not create file [path={path}, exception={ex.ToString()}]");
            }
        }

        /// <summary>
        /// Same as OnConfigExit: a true flag tears down and exits the process, and false does
        /// nothing.
        /// </summary>
        private void OnReset(object? sender, bool stop)
        {
            if (stop)
            {
                _logger.Info("Reset event received, terminating!");
                this.CleanUp();
            }
        }

        private static bool IsSupervisorActive()
        {
            // Matches processes by the entry assembly's file name without its extension, so a copy
            // running under another executable name is not counted.
            var processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location));
            int currentProcessSessionId = Process.GetCurrentProcess().SessionId;
            int myPid = Process.GetCurrentProcess().Id;
            return processes.Any(process =>
            {
                // Multiple sessions can have apps running. 
                return process.Id != myPid && process.SessionId.Equals(currentProcessSessionId);
            });
        }

        /// <summary>
        /// StartComponents contains no await, so it finishes synchronously and Wait returns once
        /// the start call returns. Start failures are logged inside it rather than thrown here.
        /// </summary>
        private void Initialize()
        {
            StartComponents().Wait();
        }

        private async Task StartComponents()
        {
            try
            {
                _packageManager?.Start();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Runs synchronously; unlike StartComponents, it does not catch an exception from
        /// Terminate.
        /// </summary>
        private async Task StopComponents()
        {
            _packageManager?.Terminate();
        }

        /// <summary>
        /// Components stop when VideoSurvElance or RooMonitoring mode is entered and start when one
        /// is left for a mode that is neither. The new configuration is stored only afterwards, so
        /// previousMode still holds the old mode.
        /// </summary>
        private void OnConfigurationChange(object sender, AgentParametersDto genericConfiguration)
        {
            try
            {
                // Read before StoreAndReload, so this is still the mode in effect before the
                // change.
                var previousMode = _configuration.Runtime.RuntimeConfiguration.GenericConfiguration.WorkingMode;
                if (previousMode.Equals(AgentParametersDto_workingMode.VideoSurvElance)
                    && !genericConfiguration.WorkingMode.Equals(AgentParametersDto_workingMode.VideoSurvElance))
                {
                    StartComponents().Wait();
                }
                else if (genericConfiguration.WorkingMode.Equals(AgentParametersDto_workingMode.VideoSurvElance))
                {
                    // VSI mode turned on, terminate other components
                    StopComponents();
                }
                // Both checks run in turn. Going from VideoSurvElance to RooMonitoring first
                // starts the components in the block above, then this block stops them again, so
                // they end up stopped.
                if (previousMode.Equals(AgentParametersDto_workingMode.RooMonitoring)
                    && !genericConfiguration.WorkingMode.Equals(AgentParametersDto_workingMode.RooMonitoring)
                    && !genericConfiguration.WorkingMode.Equals(AgentParametersDto_workingMode.VideoSurvElance))
                {
                    StartComponents().Wait();
                }
                else if (genericConfiguration.WorkingMode.Equals(AgentParametersDto_workingMode.RooMonitoring))
                {
                    StopComponents();
                }

                // Skipped when any step above throws; the error is logged and the new
                // configuration is not stored.
                _configuration.Runtime.StoreAndReload(genericConfiguration);
            }
            catch (Exception ex)
            {
                _logger.Error($"Cannot reload configuration: {ex}");
            }
        }

        private void OnExit(object? sender, EventArgs e)
        {
            _logger.Info("WM_CLOSE event received, terminating");
            this.CleanUp();
        }
        /// <summary>
        /// Detaches the WM_CLOSE and configuration-exit handlers first. It then terminates the
        /// listener, tray, services, broker and components, and ends the process with exit code 0,
        /// so nothing after a CleanUp call runs.
        /// </summary>
        private void CleanUp()
        {
            _messageFilter.WmCloseEvent -= OnExit;
            _listener.ExitCalled -= OnConfigExit;
            _listener?.Terminate(OnConfigurationChange);
            _tray?.OnIconChangeVisibility(this, true);
            _tray?.Dispose();
            _notificationService.DisposeService();
            _pelvatorCenterService.DisposeService();
            _logManagerService.DisposeService();
            _broker?.Terminate();
            StopComponents();
            Environment.Exit(0);
        }
    }
}
