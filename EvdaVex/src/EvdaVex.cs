/*
 * Runs as a one-shot command-line tool that carries out one agent management action per run and
 * then exits. Main sets up a log file and writes the build version to it. It then parses the flags
 * into the static shellArgs through a System.CommandLine handler and checks the flags in a fixed
 * order; the first flag that is set decides the action. Most actions hand off to an executor
 * object, then sleep and return. The private helpers add and remove the browser extension registry
 * entries. They also make a run wait while another copy of this executable is still running.
 */
using Rebex.Net;
using System;
using System.CommandLine;
using System.CommandLine.Invocation;
using System.Diagnostics;
using System.IO;
using GarleVik;
using GarleVik.Log;
using GarleVik.Models;
using GarleVik.Network;
using GarleVik.Users;
using GarleVik.Utils;
using GarleVik.Version;
using Newtonsoft.Json;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using NorbeVo.Registry;
using UACHelper;

namespace EvdaVex 
{
    /// <summary>
    /// Holds the entry point and static helpers. The static fields are shared between the parse
    /// handler and the dispatch code in Main.
    /// </summary>
    class EvdaVex
    {
        /// <summary>
        /// Stays null until the root command handler runs. Main treats null as a failed parse,
        /// which also covers a run that only prints help.
        /// </summary>
        private static ShellArgs? shellArgs;
        /// <summary>
        /// The key name under the machine-wide Extensions key, used by both AddPluginToRegistry and
        /// RemovePluginFromRegistry. Registering and removing must use the same value, or uninstall
        /// leaves the key behind.
        /// </summary>
        static string ExtensionId = "mfjhecbpfpgaamljbngeepkpalfddabc";
        /// <summary>
        /// Used by both AddEdgePluginToRegistry and the uninstall path, so both work on the same
        /// Extensions subkey.
        /// </summary>
        static string EdgeExtensionId = "manadnkdekhhfjhdkgmhnpeknbanccgn";
        /// <summary>
        /// Passed to RemoveFirefoxPluginFromRegistry. It is used there only as the name of the
        /// NativeMessagingHosts subkey to delete.
        /// </summary>
        static string FirefoxExtensionId = "pelvator@pelvator.ai";
        /// <summary>
        /// WaitForPreviousToFinish gives up when its counter goes past this value. With
        /// SingleWaitTimeMs of 1000, that is 31 one-second sleeps, about 31 seconds, before the
        /// command is abandoned.
        /// </summary>
        private const int MaxWaitCycles = 30;
        /// <summary>
        /// The length of each sleep between checks for another running copy, in milliseconds.
        /// </summary>
        private const int SingleWaitTimeMs = 1000;

        [STAThread]
        public static async Task<int> Main(string[] args)
        {
            // Builds the log path under the Public folder of the directory that PathUtil returns,
            // so every run writes to the same shell.log.
            var logPath = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public" , "PelvatorCache", "logs", "shell.log");
            
            // The logger must be configured with the path before any PelvatorMainLogger is created
            // and used below.
            PelvatorMainLogger.ConfigureLogger(logPath);

            var logger = new PelvatorMainLogger();
            //get version transformed to use in client core provider
            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // VersionProvider is built from the assembly version, and its Version value is then
            // split into a version part and an attempt part for logging.
            VersionProvider.Construct(version);
            var transformed = VersionProvider.Version;
            var attempt = "0";
            if (!string.IsNullOrEmpty(transformed))
            {
                // Takes the last two characters as the attempt number and strips them from the
                // version. For example, "ABC12" gives attempt "12" and version "ABC". Remove needs
                // the value to have at least two characters.
                attempt = transformed.Substring(Math.Max(0, transformed.Length - 2));
                transformed = transformed.Remove(transformed.Length - 2);
            }

            logger.Info("EvdaVex - start");
            logger.Info("EvdaVex version " + transformed + " attempt " + attempt);

            // Each bool option is true when the flag appears on the command line with no value.
            // The string options below stay null when they are left out.
            var pelvatorStopOption = CreateOption<bool>("--pelvator-stop", "Stop PelvatorAgent");
            var pelvatorStartOption = CreateOption<bool>("--pelvator-start", "Start PelvatorAgent");
            var pelvatorEnableTasksOption = CreateOption<bool>("--pelvator-enable-tasks", "Enable PelvatorAgent scheduled tasks");
            var pelvatorAgentDisabledOption = CreateOption<bool>("--pelvator-agent-disabled", "PelvatorAgent was disabled by user");
            var pelvatorForceStartOption = CreateOption<bool>("--pelvator-force-start", "PelvatorAgent is set to start enabled in the next pelvator-start");
            var promtailStopOption = CreateOption<bool>("--promtail-stop", "Stop Promtail");
            var promtailStartOption = CreateOption<bool>("--promtail-start", "Start Promtail");
            var uninstallOption = CreateOption<bool>("--uninstall", "Uninstall PelvatorAgent");
            var updateUserSpaceOption = CreateOption<bool>("--update-userspace", "Update User space configuration");
            var pelvatorStartNoPerfGuardOption = CreateOption<bool>("--pelvator-start-no-perf-guard", "Start Agent no PerfGuard");
            var bootstrapperStopOption = CreateOption<bool>("--bootstrapper-stop", "Stop agent -- bootstrapper");
            var pelvatorUserStopNoPerfGuardOption = CreateOption<bool>("--pelvator-user-stop-no-perf-guard", "Stop User Agent no PerfGuard");
            var updaterStopUserOption = CreateOption<bool>("--updater-stop-user", "Updater Stop user");
            var updaterStopOption = CreateOption<bool>("--updater-stop", "pelvator stop-admin space");
            var pelvatorUserStartNoPerfGuardOption = CreateOption<bool>("--pelvator-user-start-no-perf-guard", "Start User Agent no PerfGuard");
            var pelvatorStopNoPerfGuardOption = CreateOption<bool>("--pelvator-stop-no-perf-guard", "Stop Agent no PerfGuard");
            var forceResetOption = CreateOption<bool>("--force-reset", "Force reset");
            var proxyOption = CreateOption<bool>("--proxy", "Proxy set");
            var registerTaskOption = CreateOption<bool>("--register-task", "Register tasks");
            var adminUrlOption = CreateOption<string>("--admin-url", "Admin URL");
            var serverUrlOption = CreateOption<string>("--server-url", "Server URL");
            var baseUrlOption = CreateOption<string>("--base-url", "Base URL");
            var onlineModeOption = CreateOption<string>("--online-mode", "Online mode");
            // The browser options are strings, not bools. The register-task step later passes them
            // to int.Parse and acts only when the value is 1.
            var chromeExtOption = CreateOption<string>("--chrome-ext", "Chrome extension installation");
            var edgeExtOption = CreateOption<string>("--edge-ext", "Edge extension installation");
            var firefoxExtOption = CreateOption<string>("--firefox-ext", "Firefox extension installation");
            var workDirOption = CreateOption<string>("--work-dir", "Working directory");
            var writeLoginOption = CreateOption<bool>("--write-login", "Write login timestamp");
            var storageOption = CreateOption<string>("--storage", "Set where DeepTrace should store data");
            var uacCheckerOption = CreateOption<bool>("--uac-checker", "Check elevated UAC");

            // The collection initializer adds every option to the root command. An option created
            // above but left out of this list would make GetValueForOption in the handler unable
            // to find it.
            var rootCommand = new RootCommand("Command-line tool for PelvatorAgent management")
            {
                pelvatorStopOption,
                pelvatorStartOption,
                pelvatorEnableTasksOption,
                pelvatorAgentDisabledOption,
                pelvatorForceStartOption,
                promtailStopOption,
                promtailStartOption,
                uninstallOption,
                updateUserSpaceOption,
                pelvatorStartNoPerfGuardOption,
                bootstrapperStopOption,
                pelvatorUserStopNoPerfGuardOption,
                updaterStopUserOption,
                updaterStopOption,
                pelvatorUserStartNoPerfGuardOption,
                pelvatorStopNoPerfGuardOption,
                forceResetOption,
                proxyOption,
                registerTaskOption,
                adminUrlOption,
                serverUrlOption,
                baseUrlOption,
                onlineModeOption,
                chromeExtOption,
                edgeExtOption,
                firefoxExtOption,
                workDirOption,
                writeLoginOption,
                storageOption,
                uacCheckerOption
            };
            
            // The handler only copies the parsed values into shellArgs. All the actual work runs
            // after InvokeAsync returns, outside System.CommandLine.
            rootCommand.SetHandler(async (context) =>
            {
                // Every option is read into one ShellArgs object. The dispatch chain below then
                // reads only this object, not the parse result.
                shellArgs = new ShellArgs
                {
                    PelvatorStop = context.ParseResult.GetValueForOption<bool>(pelvatorStopOption),
                    PelvatorStart = context.ParseResult.GetValueForOption<bool>(pelvatorStartOption),
                    PelvatorEnableTasks = context.ParseResult.GetValueForOption<bool>(pelvatorEnableTasksOption),
                    PelvatorAgentDisabled = context.ParseResult.GetValueForOption<bool>(pelvatorAgentDisabledOption),
                    PelvatorForceStart = context.ParseResult.GetValueForOption<bool>(pelvatorForceStartOption),
                    PromtailStop = context.ParseResult.GetValueForOption<bool>(promtailStopOption),
                    PromtailStart = context.ParseResult.GetValueForOption<bool>(promtailStartOption),
                    Uninstall = context.ParseResult.GetValueForOption<bool>(uninstallOption),
                    UpdateUserSpace = context.ParseResult.GetValueForOption<bool>(updateUserSpaceOption),
                    PelvatorStartNoPerfGuard = context.ParseResult.GetValueForOption<bool>(pelvatorStartNoPerfGuardOption),
                    BootstrapperStop = context.ParseResult.GetValueForOption<bool>(bootstrapperStopOption),
                    PelvatorUserStopNoPerfGuard = context.ParseResult.GetValueForOption<bool>(pelvatorUserStopNoPerfGuardOption),
                    UpdaterStopUser = context.ParseResult.GetValueForOption<bool>(updaterStopUserOption),
                    UpdaterStop = context.ParseResult.GetValueForOption<bool>(updaterStopOption),
                    PelvatorUserStartNoPerfGuard = context.ParseResult.GetValueForOption<bool>(pelvatorUserStartNoPerfGuardOption),
                    PelvatorStopNoPerfGuard = context.ParseResult.GetValueForOption<bool>(pelvatorStopNoPerfGuardOption),
                    ForceReset = context.ParseResult.GetValueForOption<bool>(forceResetOption),
                    SetProxy = context.ParseResult.GetValueForOption<bool>(proxyOption),
                    RegisterTasks = context.ParseResult.GetValueForOption<bool>(registerTaskOption),
                    AdminUrl = context.ParseResult.GetValueForOption<string>(adminUrlOption),
                    ServerUrl = context.ParseResult.GetValueForOption<string>(serverUrlOption),
                    BaseUrl = context.ParseResult.GetValueForOption<string>(baseUrlOption),
                    OnlineMode = context.ParseResult.GetValueForOption<string>(onlineModeOption),
                    ChromePluginInstall = context.ParseResult.GetValueForOption<string>(chromeExtOption),
                    EdgePluginInstall = context.ParseResult.GetValueForOption<string>(edgeExtOption),
                    FirefoxPluginInstall = context.ParseResult.GetValueForOption<string>(firefoxExtOption),
                    WorkDir = context.ParseResult.GetValueForOption<string>(workDirOption),
                    WriteLogin = context.ParseResult.GetValueForOption<bool>(writeLoginOption),
                    Storage = context.ParseResult.GetValueForOption<string>(storageOption),
                    UacChecker = context.ParseResult.GetValueForOption<bool>(uacCheckerOption)
                };
            });

            // The result of InvokeAsync is ignored. Success is judged only by whether the handler
            // ran and set shellArgs.
            await rootCommand.InvokeAsync(args);
            
            // If parsing fails, or the run only asks for help, System.CommandLine does not call
            // the handler. shellArgs then stays null, and the run logs the raw arguments and
            // stops.
            if (shellArgs == null)
            {
                logger.Error("Cannot parse cmd line args: " + String.Join(' ', args));
                return 0;
            }

            logger.Info("Started with " + String.Join(' ', args));
            // The elevation check runs before any other action. When the process is elevated,
            // execution falls through to the remaining flags, so --uac-checker can be combined
            // with an action.
            if (shellArgs.UacChecker)
            {
                logger.Info("check Uac privilege");
                if (UACHelper.UACHelper.IsElevated)
                {
                    logger.Info("EvdaVex is elevated");
                }
                else
                {
                    logger.Info("EvdaVex is not elevated close EvdaVex");
                    // An unelevated run stops here with its own return value, before any action
                    // flag is looked at.
                    Environment.ExitCode = -1;
                    return 9069;
                }
            }
            
            // The write-login action runs before WaitForPreviousToFinish. It is therefore not
            // serialized against other running copies of this tool.
            if (shellArgs.WriteLogin)
            {
                var executor = new WriteLogin(logger);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            
            // Every action from here on waits until no other copy of this executable is running.
            // If the wait times out or fails, the run ends without doing any work.
            if (!WaitForPreviousToFinish(logger))
            {
                Environment.ExitCode = -1;
                return 0;
            }
            // Flags are tested in this order, and each branch returns. When several flags are
            // given, only the first one in this chain takes effect.
            if (shellArgs.PelvatorStart)
            {
                logger.Info("Execute PelvatorStart command");
                var executor = new PelvatorStart(logger, false);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                // While a run sleeps here its process is still listed. Another copy started in
                // these five seconds therefore waits in WaitForPreviousToFinish.
                Thread.Sleep(5000);
                return 0;
            }
            // This uses the same executor and log text as --pelvator-start. The only difference is
            // the true argument passed to the constructor.
            if (shellArgs.PelvatorForceStart)
            {
                logger.Info("Execute PelvatorStart command");
                var executor = new PelvatorStart(logger, true);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.PelvatorEnableTasks)
            {
                logger.Info("Execute PelvatorEnableTasks command");
                var executor = new PelvatorEnableTasks(logger);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.PelvatorAgentDisabled)
            {
                logger.Info("Execute PelvatorAgentDisabled command");
                var executor = new PelvatorAgentDisabled(logger);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.PelvatorStop)
            {
                logger.Info("Execute PelvatorStop command");
                // PelvatorStop is reused by several flags, and they differ only in these four
                // boolean arguments. Keep the argument order when adding or changing a variant.
                var executor = new PelvatorStop(logger, false, false,false,false);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.PromtailStop)
            {
                logger.Info("Execute Promtail stop command");
                var executor = new PromtailStop(logger);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.PromtailStart)
            {
                logger.Info("Execute Promtail start command");
                var executor = new PromtailStart(logger);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.PelvatorStopNoPerfGuard)
            {
                logger.Info("Execute PelvatorStopNoPerfGuard command");
                // The stop variants pass these boolean patterns: plain stop F,F,F,F; no-perf-guard
                // F,F,F,T; user no-perf-guard F,F,T,T; updater-stop-user F,T,T,F;
                // bootstrapper-stop T,F,F,F. Uninstall also uses F,F,F,F.
                var executor = new PelvatorStop(logger, false, false,false,true);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.PelvatorUserStopNoPerfGuard)
            {
                logger.Info("Execute PelvatorUserStopNoPerfGuard command");
                var executor = new PelvatorStop(logger, false, false,true,true);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            // Both the admin and the user no-perf-guard start flags run the same executor with no
            // arguments to tell them apart.
            if (shellArgs.PelvatorStartNoPerfGuard || shellArgs.PelvatorUserStartNoPerfGuard)
            {
                logger.Info("Execute PelvatorStartNoPerfGuard\\PelvatorUserStartNoPerfGuard command");
                var executor = new PelvatorStartNoPerfGuard(logger);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.UpdaterStopUser)
            {
                logger.Info("Execute UpdaterStopUser command");
                // Unlike --updater-stop, which has its own UpdaterStop executor, this flag reuses
                // PelvatorStop with the updater and user arguments set.
                var executor = new PelvatorStop(logger, false, true,true,false);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.UpdaterStop)
            {
                logger.Info("Execute UpdaterStop command");
                var executor = new UpdaterStop(logger);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.BootstrapperStop)
            {
                logger.Info("Execute BootstrapperStop command");
                var executor = new PelvatorStop(logger, true,false,false,false);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            // Uninstall runs a fixed sequence: remove the machine-wide extension registry entries,
            // remove the per-user plugins for each active session, stop the agent and remove its
            // admin tasks, and then clean the user space, cache and optional admin space.
            if (shellArgs.Uninstall)
            {
                var workDir = string.Empty;
                if (shellArgs.WorkDir != null)
                {
                    // Strips every double quote, so a quoted value such as "C:\Work" becomes
                    // C:\Work. If --work-dir is left out, workDir stays empty and the admin space
                    // removal below is skipped.
                    workDir = shellArgs.WorkDir.Replace("\"", string.Empty);
                }
                // Each of these helpers catches and logs its own exceptions. A missing key
                // therefore does not stop the rest of the uninstall.
                RemovePluginFromRegistry(ExtensionId, logger);
                RemoveEdgePluginFromRegistry(EdgeExtensionId, logger);
                RemoveFirefoxPluginFromRegistry(FirefoxExtensionId, logger);

                var sessionMonitor = new TerminalSessionUserMonitor(logger);
                PluginInstaller.Init(logger);
                // Only users with an active terminal session get their per-user and GPO offline
                // plugins removed, for both browser types.
                foreach (var user in sessionMonitor.GetActiveSessionUsers())
                {
                    PluginInstaller.UninstallUserPlugin(BrowserEnum.Chrome, user, null);
                    PluginInstaller.UninstallUserPlugin(BrowserEnum.Edge, user, null);
                    PluginInstaller.UninstallGPOOfflinePlugin(BrowserEnum.Edge, user, null);
                    PluginInstaller.UninstallGPOOfflinePlugin(BrowserEnum.Chrome, user, null);
                }

                logger.Info("Execute Uninstall command");
                // Stopping uses the same executor and arguments as --pelvator-stop. A failed stop
                // only marks the exit code, and the cleanup below continues either way.
                var executor = new PelvatorStop(logger, false, false,false,false);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }
                // Task removal runs on the same PelvatorStop instance right after Execute, whether
                // or not Execute succeeded.
                executor.RemoveAdminTasks();
                var userSpaceManager = new UserSpaceManager(logger);
                var adminSpaceManager = new AdminSpaceManager(logger);
                
                userSpaceManager.PelvatorRestore();
                // Here a true result from RemoveClient, RemoveCache or RemoveAdminSpace is what
                // marks ExitCode as -1. This is the opposite of the executor checks, where false
                // marks it.
                if (userSpaceManager.RemoveClient())
                {
                    Environment.ExitCode = -1;
                }

                if (adminSpaceManager.RemoveCache())
                {
                    Environment.ExitCode = -1;
                }

                // The admin space is removed only when a work directory was passed in.
                if (workDir != string.Empty)
                {
                    if (adminSpaceManager.RemoveAdminSpace(workDir))
                    {
                        Environment.ExitCode = -1;
                    }
                }

                // The extension host is killed and the per-user registry is cleaned last, after
                // all files and tasks have been handled.
                userSpaceManager.KillExtensionHost();
                userSpaceManager.CleanChromeRegistryForUsers();
                Thread.Sleep(5000);
                return 0;
            }
            if (shellArgs.UpdateUserSpace)
            {
                // --update-userspace reads WorkDir with no null check, unlike the uninstall
                // branch. The quotes are stripped the same way.
                var workDir = shellArgs.WorkDir.Replace("\"", string.Empty);
                logger.Info("Execute update command:[workdir=" + workDir + "]");
                var userSpaceManager = new UserSpaceManager(logger);
                if (userSpaceManager.UpdateUrl(workDir))
                {
                    Environment.ExitCode = -1;
                }
                Thread.Sleep(5000);
                return 0;
            }
            // The proxy step does not return. After it writes or deletes the proxy file, the run
            // goes on to the force-reset and register-task checks.
            if (shellArgs.SetProxy)
            {
                try
                {
                    logger.Info("Check proxy setting");
                    if (ProxyHelper.ProxyEnabled())
                    {
                        // An enabled system proxy with no default host throws here. The catch
                        // below then deletes the file, just as when no proxy is enabled.
                        var proxyHost = ProxyHelper.GetDefaultProxy(string.Empty) ?? throw new InvalidOperationException();
                        var proxyModel = new PelvatorProxy(proxyHost.Host, proxyHost.Port);
                        var proxyJson = JsonConvert.SerializeObject(proxyModel);

                        logger.Info("Print proxy configuration : " + proxyJson);
                        // The proxy file is written only when a proxy host was found. In every
                        // other case JsonUtils.DeleteIfExist removes any old file, so stale
                        // settings do not stay behind.
                        JsonUtils.SimpleWrite(proxyModel);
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

            // Force reset strips the quotes from WorkDir, passes the directory to the executor and
            // then returns.
            if (shellArgs.ForceReset)
            {
                var workDir = shellArgs.WorkDir.Replace("\"", string.Empty);
                logger.Info("Execute forceRestart command:[workdir=" + workDir + "]");
                var executor = new ForceReset(logger);
                if (!executor.Execute(workDir))
                {
                    Environment.ExitCode = -1;
                }

                Thread.Sleep(5000);
                return 0;
            }
            
            // After the scheduled tasks are registered, each browser gets its own try block. A bad
            // or missing value for one browser is logged and does not block the others.
            if (shellArgs.RegisterTasks)
            {
                logger.Info("Execute register tasks");
                var executor = new ScheduledTaskManager(logger);
                if (!executor.Execute())
                {
                    Environment.ExitCode = -1;
                }

                try
                {
                    
                    logger.Info("Information about chrome plugin argument " +
                                shellArgs.ChromePluginInstall);
                    // int.Parse throws on a null or non-numeric value, and the catch only logs it.
                    // Only the value 1 registers the extension; "0" or "2" does nothing.
                    if (int.Parse(shellArgs.ChromePluginInstall) == 1)
                    {
                        var path = shellArgs.WorkDir.Replace("\"", string.Empty);
                        logger.Info("Wordir path : " + path);
                        AddPluginToRegistry(path, logger);
                    }
                }
                catch (Exception e)
                {
                    logger.Error(
                        $"Exception with  Register task CA and plugin register {e.Message}, {e.StackTrace}");

                }
                
                 try
                {
                    
                    logger.Info("Information about edge plugin argument " +
                                shellArgs.EdgePluginInstall);
                    if (int.Parse(shellArgs.EdgePluginInstall) == 1)
                    {
                        var path = shellArgs.WorkDir.Replace("\"", string.Empty);
                        logger.Info("Wordir path : " + path);
                        AddEdgePluginToRegistry(path, logger);
                    }
                }
                catch (Exception e)
                {
                    logger.Error(
                        $"Exception with  Register task CA and plugin register {e.Message}, {e.StackTrace}");

                }
                 
                //Firefox plugin not need for this action. It should be on GPO.
                 
                 try
                {
                    
                    logger.Info("Information about firefox plugin argument " +
                                shellArgs.FirefoxPluginInstall);
                    // The value is still parsed and the path logged, but no registry write is made
                    // for this browser.
                    if (int.Parse(shellArgs.FirefoxPluginInstall) == 1)
                    {
                        var path = shellArgs.WorkDir.Replace("\"", string.Empty);
                        logger.Info("Wordir path : " + path);
                    }
                }
                catch (Exception e)
                {
                    logger.Error(
                        $"Exception with  Register task CA and plugin register {e.Message}, {e.StackTrace}");

                }

                // Task registration ends the run with the same five-second sleep as the other
                // actions.
                Thread.Sleep(5000);
                return 0;
            }
            
            // Reached when no action flag is set, or when only --proxy or --uac-checker was given.
            // It also returns without sleeping.
            return 0;
        }
        
        /// <summary>
        /// Registers the extension for the whole machine by writing path and version values under
        /// HKLM. Writing there needs administrative rights; any exception is logged, not rethrown.
        /// </summary>
        private static void AddPluginToRegistry(string workdir, ILogger logger)
        {
            try
            {
                var pluginId = ExtensionId;
                // Joins the work directory with a backslash. A work directory that ends in a
                // backslash gives a double separator, and the value is stored as it is.
                var pluginPath = workdir + "\\Plugins\\PELVATOR-ai.crx";
                var pluginVersion = "2025.3.101";
                var registryPath = $@"SOFTWARE\Wow6432Node\Google\Chrome\Extensions\{pluginId}";
                // CreateSubKey opens the key if it exists or creates it, so running this twice
                // overwrites the same two values instead of adding duplicates.
                using (RegistryKey? key = Registry.LocalMachine.CreateSubKey(registryPath))
                {
                    if (key != null)
                    {
                        key.SetValue("path", pluginPath, RegistryValueKind.String);
                        key.SetValue("version", pluginVersion, RegistryValueKind.String);
                    }
                }
                logger.Info("Success plugin register.");

            }
            catch (Exception e)
            {
                logger.Error($"Issue for registry plugin  {e.Message} , and stack {e.StackTrace}");
            }
        }
        
         /// <summary>
         /// Works the same way as AddPluginToRegistry, but uses the Edge Extensions key,
         /// EdgeExtensionId and a different package file name.
         /// </summary>
         private static void AddEdgePluginToRegistry(string workdir, ILogger logger)
        {
            try
            {
                var pluginPath = workdir + "\\Plugins\\PELVATOR-ai-edge.crx";
                var pluginVersion = "2025.3.101";
                var registryPath = $@"SOFTWARE\Wow6432Node\Microsoft\Edge\Extensions\{EdgeExtensionId}";
                using (RegistryKey? key = Registry.LocalMachine.CreateSubKey(registryPath))
                {
                    if (key != null)
                    {
                        key.SetValue("path", pluginPath, RegistryValueKind.String);
                        key.SetValue("version", pluginVersion, RegistryValueKind.String);
                    }
                }
                logger.Info("Success plugin register.");

            }
            catch (Exception e)
            {
                logger.Error($"Issue for registry plugin  {e.Message} , and stack {e.StackTrace}");
            }
        }

         /// <summary>
         /// Deletes the whole extension key. DeleteSubKey throws when the key does not exist or has
         /// subkeys, so those cases end up in the error log, not the success log.
         /// </summary>
         private static void RemovePluginFromRegistry(string extensionId, ILogger logger)
        {
            try
            {
            
                var registryPath = $@"SOFTWARE\Wow6432Node\Google\Chrome\Extensions\{extensionId}";
                // The key is removed only from the Wow6432Node view, the same path that
                // AddPluginToRegistry writes to.
                Registry.LocalMachine.DeleteSubKey(registryPath);

                logger.Info("Success plugin removed from registry.");
            }
            catch (Exception ex)
            {
                logger.Error($"Issue removing plugin from registry: {ex.Message}, StackTrace: {ex.StackTrace}");
            }
        }
        
        private static void RemoveEdgePluginFromRegistry(string extensionId, ILogger logger)
        {
            try
            {
                var registryPath = $@"SOFTWARE\Wow6432Node\Microsoft\Edge\Extensions\{extensionId}";
                Registry.LocalMachine.DeleteSubKey(registryPath);

                logger.Info("Success plugin removed from registry.");
            }
            catch (Exception ex)
            {
                logger.Error($"Issue removing plugin from registry: {ex.Message}, StackTrace: {ex.StackTrace}");
            }
        }
        
        /// <summary>
        /// Removes the two kinds of registry entries in separate try blocks. A failure in the
        /// policy value removal does not prevent the NativeMessagingHosts key from being deleted.
        /// </summary>
        private static void RemoveFirefoxPluginFromRegistry(string extensionId, ILogger logger)
        {
            string registryPath = @"SOFTWARE\Policies\Mozilla\Firefox\Extensions\Install";
            try
            {
                // Opens the policy key for writing. A null result means the key is absent and ends
                // the first part early, while the second part still runs.
                using (RegistryKey? key = Registry.LocalMachine.OpenSubKey(registryPath, true))
                {
                    if (key == null)
                    {
                        logger.Debug("Registry key does not exist. Nothing to remove.");
                        return;
                    }

                    string[] valueNames = key.GetValueNames();
                    bool found = false;

                    foreach (string name in valueNames)
                    {
                        object? value = key.GetValue(name);
                        // Matches any value whose text contains the package name, ignoring case,
                        // whatever the value name is.
                        if (value != null && value.ToString().Contains("PELVATOR-ai-firefox", StringComparison.OrdinalIgnoreCase))
                        {
                            key.DeleteValue(name);
                            found = true;
                            logger.Info($"Removed registry entry: {name} -> {value}");
                            // Stops at the first match, so only one matching value is removed per
                            // call.
                            break;
                        }
                    }

                    if (!found)
                    {
                        logger.Info("No matching registry entry found for Firefox");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Error modifying registry: {ex.Message}");
            }


            // registryPath is reused for the second key, which is named by the extensionId
            // argument rather than by the package name.
            try
            {
                registryPath = $@"SOFTWARE\Wow6432Node\Mozilla\NativeMessagingHosts\{extensionId}";
                Registry.LocalMachine.DeleteSubKey(registryPath);
                logger.Info("Success plugin removed from registry.");
            }
            catch (Exception ex)
            {
                logger.Error($"Issue removing plugin from registry: {ex.Message}, StackTrace: {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Polls until this executable is the only running process with its name, returning true.
        /// It returns false when the wait runs past MaxWaitCycles or when the process lookup
        /// throws.
        /// </summary>
        private static bool WaitForPreviousToFinish(ILogger logger)
        {
            var counter = 0;
            try
            {
                // The count includes the current process, so more than one means another copy is
                // running. The name comes from the entry assembly's file name without its
                // extension.
                while (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()?.Location)).Length > 1)
                {
                    // counter is checked before it is incremented. The loop therefore sleeps 31
                    // times before this check succeeds and the command is abandoned.
                    if (counter > MaxWaitCycles)
                    {
                        logger.Error("Max wait time exceeded abandon command");
                        return false;
                    }
                    
                    counter++;
                    logger.Info($"Previous evdavex execution is in progress wait [counter = {counter}]");
                    Thread.Sleep(SingleWaitTimeMs);
                }
            }
            catch (Exception e)
            {
                logger.Error("Exception during wait for previous to finish " + e.Message);
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// A small factory so that each option above is created from a name and a description in
        /// one call.
        /// </summary>
        private static Option<T> CreateOption<T>(string name, string description)
        {
            return new Option<T>(name, description);
        }
    }
}
