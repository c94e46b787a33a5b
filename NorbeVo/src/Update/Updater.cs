/*
 * Runs one agent update pass. PrepareUpdate asks the admin endpoint for each user's parameters,
 * installs or removes browser extension plugins, picks an active user, and takes the newer of the
 * server installer (from FetchClientInfo) and the newest zip found two directories above the
 * working directory. DownloadInstallersAndUpdate then compares that installer's version with the
 * running updater, the admin-space executables and each user's installed version. It copies zips
 * between that parent folder and the public cache, and starts a self-update, a component update or
 * a full install through SelectMode and PerformUpdate. Fields such as _activeUser,
 * _agentParameters, _active and the notification flags carry state between these steps and across
 * repeated PrepareUpdate calls. Versions are integer strings whose last two digits are logged as
 * an attempt number.
 */
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.Json;
using GarleVik;
using GarleVik.Configuration.Installer;
using GarleVik.FileSystem;
using GarleVik.Component;
using GarleVik.Converter;
using GarleVik.Log;
using GarleVik.Network;
using GarleVik.Powershell;
using GarleVik.Utils;
using NorbeVo.Configuration;
using NorbeVo.Configuration.VersionInstalled;
using NorbeVo.Installer;
using NorbeVo.Mode;
using NorbeVo.Registry;
using NorbeVo.Users;
using Newtonsoft.Json;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.KiotaModels.Models;
using ICSharpCode.SharpZipLib.Core;
using GarleVik.Version;
using Component = GarleVik.Component.Component;
using NorbeVo.Configuration.Installer;
using TalvaNor.Configuration;
using GarleVik.Users;
using File = System.IO.File;
using Environment = System.Environment;
using System.Text.RegularExpressions;
using YamlDotNet.Serialization;
using Microsoft.Win32;
using ICSharpCode.SharpZipLib.Zip;

namespace NorbeVo.Update
{
    public class Updater
    {
        /// <summary>
        /// Relative to the process working directory, so every path built on it depends on where
        /// the process was started: the download folder, unzip targets, admin executables and the
        /// Host source folder.
        /// </summary>
        private const string ParentDir = "../../";
        /// <summary>
        /// Appended to a user's app-data folder. Only the file's existence carries meaning, because
        /// the code creates it empty and closes it at once.
        /// </summary>
        private const string ExtensionEnabledFile = "\\extensionEnabled";
        private const string AgentUpdatedFile = "\\agentUpdated";
        /// <summary>
        /// Passed to Files.LeaveLastInstallerFiles for both the cache and the parent folder, but
        /// only right after a fresh download in CopyAdminSpaceComponents.
        /// </summary>
        private const int NumberOfInstallersToLeaveInCache = 1;
        /// <summary>
        /// Header names sent with every parameter request, in GetParameters and in
        /// GetIsHostExcluded.
        /// </summary>
        private const string HostName = "host-name";
        private const string UserName = "user-name";
        private const string AgentVersion = "agent-version";
        /// <summary>
        /// InstallationType values for the installer configuration: the update value goes only with
        /// SelfUpdate, and the install value with both ComponentUpdate and FullInstall.
        /// </summary>
        private const string UpdateModeArg = "Update";
        private const string InstallModeArg = "InstallUser";
        /// <summary>
        /// In minutes, converted with TimeUtils.MinToMs. Each stop call blocks the calling thread
        /// for this long.
        /// </summary>
        private const int WaitForComponentTermination = 1;
        /// <summary>
        /// Both parts must match a zip's name before it is treated as an installer by OfflineUpdate
        /// and the cache copy methods.
        /// </summary>
        private const string InstallerPrefix = "Pelvator";
        private const string InstallerExtension = ".zip";
        /// <summary>
        /// Return codes of PerformUpdate. Only SelfUpdate compares against them; the component
        /// paths ignore the result.
        /// </summary>
        private const int UpdateSucceeded = 0;
        private const int UpdateFailed = -4;

        /// <summary>
        /// Parameter endpoint, built in the constructor from the admin URL. Each request appends
        /// the user name.
        /// </summary>
        private readonly string _endpoint;

        private readonly string _adminUrl;
        private readonly string _serverUrl;
        private readonly string _baseUrl;
        private readonly string _storage;

        private readonly UpdateConfiguration _config;
        /// <summary>
        /// The constructor replaces this initializer with the Public\PelvatorCache folder on the
        /// users' volume, so the value written here is never used.
        /// </summary>
        private readonly string _cacheDir = "\\PelvatorCache\\";
        private readonly string _pelvatorAppDataDir;
        private readonly ILogger _logger;

        private readonly NetworkUtils _networkUtils;
        private readonly List<User> _users;
        /// <summary>
        /// Tri-state: null when the config leaves auto-update unset. CheckUserVersion treats null
        /// like false, so in both cases no server installer is looked up.
        /// </summary>
        private bool? _active;
        private CancellationTokenSource _cancellationToken;
        private string _userAppDataPath;
        private readonly Powershell _powershell;

        /// <summary>
        /// Set only by GetIsHostExcluded, and reset to null when that call throws. It is passed to
        /// the Promtail helpers, so those see null until a successful parameter fetch.
        /// </summary>
        private AgentParametersDto _agentParameters;
        private Promtail _promtail;
        private Restart _restart;
        private readonly EvdaVex _evdaVex;


        /// <summary>
        /// Paths under a user's app-data Pelvator folder. PerformUpdate checks their file versions
        /// after a user-space update.
        /// </summary>
        private const string RecorderZenveRaExe = "\\recorder\\ZenveRa.exe";
        private const string SupervisorPelvatorExe = "\\supervisor\\BelsaVik.exe";
        private const string PelvatorOcrExe = "\\PelvatorOcr\\PelvatorOcr.exe";
        /// <summary>
        /// Paths relative to ParentDir. NewAdminSpaceComponentsDetected compares each one's version
        /// with the offered installer version.
        /// </summary>
        private const string ActivatorExe = "\\periodicals\\activator\\ElneNor.exe";
        private const string BootstrapperExe = "\\periodicals\\bootstrapper\\PelvatorBootstrapper.exe";
        private const string MonitorExe = "\\periodicals\\TalvaNor\\TalvaNor.exe";
        private const string PerfguardExe = "\\PelvatorPerfGuard\\PelvatorPerfGuard.exe";
        private const string HostExe = "\\Host\\ObveLix.exe";
        private readonly UserCreator _userCreator;
        /// <summary>
        /// Kept across PrepareUpdate calls. If no user qualifies in a later pass, the previous
        /// pass's user stays selected.
        /// </summary>
        private User _activeUser;
        private UsersMonitor _usersMonitor;
        /// <summary>
        /// Recomputed on every PrepareUpdate pass. Only a false value lets
        /// DownloadInstallersAndUpdate run the admin-space self-update.
        /// </summary>
        private bool AutoUpdateDisabled = true;
        /// <summary>
        /// Both flags live for the life of the instance and are shared by all users. They are
        /// cleared after the first action and re-armed only when a user's extension is not enabled.
        /// </summary>
        private bool sendNotification = true;
        private bool setExternal = true;
        private const string AgentEnabledFilePath = "\\PelvatorCache\\AgentEnabled.json";

        public Updater(
            Config config,
            string adminUrl,
            string serverUrl,
            string baseUrl,
            ILogger logger,
            List<User> users,
            string storage,
            UsersMonitor usersMonitor)
        {
            _config = config.UpdateConfiguration;

            // Negates the config flag but keeps null: DisableAutoUpdate true gives false, false
            // gives true, and null stays null.
            _active = config.GenericConfiguration.DisableAutoUpdate == null ? null : !config.GenericConfiguration.DisableAutoUpdate;

            _pelvatorAppDataDir = _config.AppDataPath;
            _logger = logger;
            _networkUtils = new NetworkUtils(adminUrl, logger, config.UpdateConfiguration);
            _adminUrl = adminUrl;
            _serverUrl = serverUrl;
            _baseUrl = baseUrl;
            _storage = storage;
            _users = users;

            // Overrides the field initializer. The trailing backslash lets later code append file
            // names directly.
            _cacheDir = PathUtil.GetVolumenDriveForUsersCatalog() + "\\Public\\PelvatorCache\\";
            _powershell = new Powershell(logger);
            _endpoint = adminUrl + "/api/agent/parameters/";
            // Promtail receives the same _users list instance, so changes made here to user
            // objects are visible to it.
            _promtail = new Promtail(logger, _users, _config, _networkUtils);
            _restart = new Restart(logger);
            _evdaVex = new EvdaVex(logger);
            _userCreator = new UserCreator(_logger, serverUrl);
            _usersMonitor = usersMonitor;

        }

        /// <summary>
        /// Reads the ProductVersion of NorbeVo.exe in the current directory and hands it to
        /// FilePelvatorUtils. The helpers prune directories and zip files against that version in
        /// the admin space two levels up and in the public PelvatorCache folder.
        /// </summary>
        public void cleanAgentWithOldVersions()
        {
            _logger.Info("Clean Public space and admin space");
            var adminSpace = Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), "..\\..\\"));
            var version = FileVersionInfo.GetVersionInfo(Path.Combine(Directory.GetCurrentDirectory(), "NorbeVo.exe")).ProductVersion;
            FilePelvatorUtils.DeleteNonMatchingDirectories(adminSpace, version, _logger);
            FilePelvatorUtils.DeleteNonMatchingZipFiles(adminSpace, version, _logger);
            var publicSpaceCache = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache");
            FilePelvatorUtils.DeleteNonMatchingDirectories(publicSpaceCache, version, _logger);
            FilePelvatorUtils.DeleteNonMatchingZipFiles(publicSpaceCache, version, _logger);
        }

        /// <summary>
        /// Runs one update pass. Returns true only when DownloadInstallersAndUpdate reports that an
        /// admin-space or user-space update was started; every early exit and any exception yields
        /// false.
        /// </summary>
        public bool PrepareUpdate()
        {
            bool result = false;

            try
            {
                try
                {
                    // An exception from Run lands in the same catch as the file read below. It is
                    // logged under the AgentEnabled message and the pass continues.
                    _userCreator.Run();

                    // Only an explicit false stops the pass. A missing file or invalid JSON
                    // throws, is logged, and the update goes on.
                    var agentEnabled = JsonConvert.DeserializeObject<bool>(File.ReadAllText(PathUtil.GetVolumenDriveForUsersCatalog() + "\\Public\\PelvatorCache\\AgentEnabled.json"));
                    if (!agentEnabled)
                    {
                        _logger.Debug($"AgentEnabled: {agentEnabled}");
                        return result;
                    }
                }
                catch (Exception e)
                {
                    _logger.Info($"Reading \\PelvatorCache\\AgentEnabled.json failed, Update will continue. Exception: {e.Message}");
                }

                // Deletes extracted installer folders left by earlier passes before any installer
                // is chosen.
                RemoveUnzippedFolders();
                bool isDefaultUser = true;

                foreach (var user in _users)
                {
                    // Null on a non-OK response. If the request throws, the stored offline
                    // configuration for the user is returned instead.
                    var parameters = GetParameters(user.UserName);

                    if (parameters?.EnableExtension == true)
                    {
                        // The install modes are checked independently, so a parameter set that
                        // matches several of them runs every matching block, in this order.
                        if (ConfigurationUtils.CheckInstallParamParameter(parameters, "Host"))
                        {
                            PluginInstaller.InstallHostPlugin(BrowserEnum.Chrome);
                            PluginInstaller.InstallHostPlugin(BrowserEnum.Edge);
                            PluginInstaller.InstallHostPlugin(BrowserEnum.Firefox);
                        }

                        // User mode installs per-user plugins for Chrome and Edge and removes
                        // their GPO offline variant; gpo-offline does the reverse. Firefox is
                        // handled only by the Host block.
                        if (ConfigurationUtils.CheckInstallParamParameter(parameters, "User"))
                        {
                            PluginInstaller.InstallUserPlugin(BrowserEnum.Chrome, user.UserNameWithDomain, false);
                            PluginInstaller.InstallUserPlugin(BrowserEnum.Edge, user.UserNameWithDomain, false);
                            PluginInstaller.UninstallGPOOfflinePlugin(BrowserEnum.Chrome, user.UserNameWithDomain, _users);
                            PluginInstaller.UninstallGPOOfflinePlugin(BrowserEnum.Edge, user.UserNameWithDomain, _users);
                        }

                        if (ConfigurationUtils.CheckInstallParamParameter(parameters, "gpo-offline"))
                        {
                            PluginInstaller.InstallGPOOfflinePlugin(BrowserEnum.Chrome, user.UserNameWithDomain, true);
                            PluginInstaller.InstallGPOOfflinePlugin(BrowserEnum.Edge, user.UserNameWithDomain, true);
                            PluginInstaller.UninstallUserPlugin(BrowserEnum.Chrome, user.UserNameWithDomain, _users);
                            PluginInstaller.UninstallUserPlugin(BrowserEnum.Edge, user.UserNameWithDomain, _users);
                        }

                        // External mode removes the Chrome and Edge user, GPO and host plugins
                        // once. Firefox is left alone. setExternal stops this from repeating until
                        // a user without the extension resets it.
                        if (ConfigurationUtils.CheckInstallParamParameter(parameters, "External"))
                        {
                            _logger.Debug($"sendNotification:  {setExternal}");

                            if (setExternal)
                            {
                                _logger.Info("Extension needs to be installed manually. Uninstalled host and user - EXCEPT Firefox");

                                PluginInstaller.UninstallUserPlugin(BrowserEnum.Chrome, user.UserNameWithDomain, _users);
                                PluginInstaller.UninstallGPOOfflinePlugin(BrowserEnum.Chrome, user.UserNameWithDomain, _users);

                                PluginInstaller.UninstallUserPlugin(BrowserEnum.Edge, user.UserNameWithDomain, _users);
                                PluginInstaller.UninstallGPOOfflinePlugin(BrowserEnum.Edge, user.UserNameWithDomain, _users);

                                PluginInstaller.UninstallHostPlugin(BrowserEnum.Chrome);
                                PluginInstaller.UninstallHostPlugin(BrowserEnum.Edge);
                                setExternal = false;
                            }
                        }

                        // The marker file is written for the first enabled user only. The flag is
                        // cleared even when that user's folder does not exist, so no file is
                        // created for anyone in that case.
                        if (sendNotification)
                        {
                            sendNotification = false;

                            _logger.Debug("Send notification that extension was enabled");

                            var userAppDir = user.AppDataPath + _pelvatorAppDataDir;

                            if (Directory.Exists(userAppDir))
                            {
                                using (File.Create(userAppDir + ExtensionEnabledFile))
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached when the extension is disabled or when no parameters came back.
                        // Both flags are re-armed, so the next enabled user again triggers the
                        // notification and External cleanup.
                        sendNotification = true;
                        setExternal = true;

                        if (ConfigurationUtils.CheckInstallParamParameter(parameters, "User"))
                        {
                            PluginInstaller.UninstallUserPlugin(BrowserEnum.Chrome, user.UserNameWithDomain, _users);
                            PluginInstaller.UninstallUserPlugin(BrowserEnum.Edge, user.UserNameWithDomain, _users);
                            PluginInstaller.UninstallUserPlugin(BrowserEnum.Firefox, user.UserNameWithDomain, _users);
                            PluginInstaller.UninstallGPOOfflinePlugin(BrowserEnum.Firefox, user.UserNameWithDomain, _users);
                        }

                        if (ConfigurationUtils.CheckInstallParamParameter(parameters, "Host"))
                        {
                            PluginInstaller.UninstallHostPlugin(BrowserEnum.Chrome);
                            PluginInstaller.UninstallHostPlugin(BrowserEnum.Edge);
                            PluginInstaller.UninstallHostPlugin(BrowserEnum.Firefox);
                        }

                        if (ConfigurationUtils.CheckInstallParamParameter(parameters, "External"))
                        {
                            _logger.Info("Extension needs to be uninstalled manually");
                        }
                    }

                    // isDefaultUser stays true only if no user at all got parameters.
                    if (parameters != null)
                    {
                        isDefaultUser = false;
                        user.DisableAutoUpdate = parameters.DisableAutoUpdate;
                        user.EnableExtension = parameters.EnableExtension;
                        user.UnpackUserSpace = parameters.UnpackUserSpace;

                        _logger.Info("Parameters for user: " + user.UserName+" "
                            + "UnpackUserSpace "+ (user.UnpackUserSpace ?? true) + " "
                            + "DisableAutoUpdate " + (user.DisableAutoUpdate ?? true) + " "
                            + "EnableExtension " + (user.EnableExtension ?? false) + " ");
                        // Later qualifying users overwrite earlier ones. The active user is the
                        // last one in the list that has parameters and whose UnpackUserSpace is
                        // null or true.
                        if (user.UnpackUserSpace ?? true)
                        {
                            _activeUser = user;
                        }            
                    }
                }

                // No parameters for anyone, so the first user is used. On an empty list First
                // throws; the outer catch logs it and the method returns false.
                if (isDefaultUser) {
                    _activeUser = _users.First();
                }

                if (_activeUser == null || string.IsNullOrEmpty(_activeUser.UserName))
                {
                    _logger.Info("No active user with enabled Agent found, quit");
                    return result;
                }

                // CheckUserVersion returns null unless _active is true, which means no server
                // installer and auto-update treated as disabled.
                var upgradeInstaller = _activeUser != null ? CheckUserVersion(_activeUser.UserName) : null;

                // Only non-exe installer names are accepted. An exe offer is dropped, so the
                // offline zip can still be chosen below.
                if (upgradeInstaller != null && upgradeInstaller.Name.EndsWith(".exe"))
                {
                    upgradeInstaller = null;

                    _logger.Error("Installer for : " + _activeUser.UserName + " is not allowed (exe)!");
                }

                // A null DisableAutoUpdate counts as disabled, and so does the lack of a usable
                // online installer.
                if (_activeUser.UserName == null || (_activeUser.DisableAutoUpdate ?? true) || upgradeInstaller == null)
                {
                    _logger.Info("AutoUpdateDisabled for : " + _activeUser.UserName);
                    AutoUpdateDisabled = true;
                }
                else
                {
                    // The else branch is reached only when DisableAutoUpdate is false, so this
                    // check always passes.
                    if (((bool) _activeUser.DisableAutoUpdate) == false)
                    {
                        AutoUpdateDisabled = false;
                    }
                }

                var offlineInstaller = OfflineUpdate();

                // A failed parse leaves 0. Example: online "12401" against offline "12301" picks
                // the online one. Ties go to the online side; when both parse to 0 that is the
                // online value even if it is null, and the method returns false below.
                int.TryParse(upgradeInstaller?.Version, out var onlineInstallerVersion);
                int.TryParse(offlineInstaller?.Version, out var offlineInstallerVersion);

                var latestInstaller = onlineInstallerVersion >= offlineInstallerVersion ? upgradeInstaller : offlineInstaller;
                if (latestInstaller == null)
                {
                    _logger.Info("No installer found in install folder nor on server");
                    return false;
                }

                // Gives every user an InstallerInfo, which UsersVersionMismatch and the user-space
                // update later read.
                foreach (var user in _users)
                {
                    // In the no-parameters case every user is unpacked but has auto-update
                    // disabled, so UpdateUserSpace skips them while CleanInstallUserSpace can
                    // still run.
                    if (isDefaultUser)
                    {
                        user.UnpackUserSpace = true;
                        user.DisableAutoUpdate = true;
                    }

                    var installerInfo = CheckUserVersion(user.UserName);
                    // Without usable server info the user gets a copy of the chosen installer. If
                    // a version file already exists, its version becomes "0"; UpdateUserSpace then
                    // skips the user and UsersVersionMismatch does not flag it.
                    if (installerInfo == null || string.IsNullOrEmpty(installerInfo.Version) || installerInfo.Name.EndsWith(".exe"))
                    {
                        user.InstallerInfo = InstallerUtils.InstallerOld(latestInstaller);

                        if (VersionInstalled.Load(user.AppDataPath + _pelvatorAppDataDir) != null)
                        {
                            user.InstallerInfo.Version = "0";
                        }
                    }
                    else
                    {
                        user.InstallerInfo = InstallerUtils.InstallerOld(installerInfo);
                    }

                    // The last two digits are the attempt. Example: "12301" logs version "123",
                    // attempt "01"; "7" logs version "" and attempt "7".
                    var version = user.InstallerInfo.Version;
                    var attempt = "0";

                    if (!string.IsNullOrEmpty(version))
                    {
                        attempt = version.Substring(Math.Max(0, version.Length - 2));
                        version = version.Remove(Math.Max(0, version.Length - 2));
                    }
                    _logger.Debug($"{user.UserName} version: {version}, attempt {attempt}");
                }

                // Always true here, because a null latestInstaller returned false above.
                if (latestInstaller != null)
                {
                    result = DownloadInstallersAndUpdate(latestInstaller, _activeUser);
                }

                // Task registration runs after the update attempt. It is skipped by every early
                // return and by an exception.
                ScheduledTasks.RegisterUserTasks(_logger, _usersMonitor, _config);
            }
            catch (Exception e)
            {
                _logger.Error(e.StackTrace ?? "");
            }

            return result;
        }
        
        /// <summary>
        /// Returns null when the parent folder holds no matching zip. Otherwise it returns a DTO
        /// with Name and, if a number could be parsed, Version. On an exception it returns the DTO
        /// as filled so far.
        /// </summary>
        private AgentInstallerDto OfflineUpdate()
        {
            var latestInstaller = new AgentInstallerDto();
            try
            {
                var versions = new List<string>();
                var downloadDirectory = new DirectoryInfo(ParentDir);
                // Newest first by LastWriteTime. CreationTime is used instead when the write
                // time's year is 1601 or earlier.
                var zipFiles = downloadDirectory.EnumerateFiles("*.zip", SearchOption.TopDirectoryOnly)
                    .Where(f => f.Name.Contains(InstallerPrefix) && f.Name.EndsWith(InstallerExtension, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(f => f.LastWriteTime.Year > 1601 ? f.LastWriteTime : f.CreationTime)
                    .Select(f => f.Name)
                    .ToList();

                if (!zipFiles.Any())
                {
                    return null;
                }

                var prefixedInstaller = zipFiles.FirstOrDefault();

                if (string.IsNullOrEmpty(prefixedInstaller))
                {
                    return latestInstaller;
                }

                if(prefixedInstaller is not null)
                {
                    // Splits the name on '_' and cuts each part at a '(' found after its first
                    // character. Example: "Pelvator_5.1(2).zip" gives "Pelvator" and "5.1".
                    foreach (var part in prefixedInstaller.Split('_'))
                    {
                        int bracketIndex = part.IndexOf('(');
                        string filteredPart = bracketIndex > 0 ? part.Substring(0, bracketIndex).Trim() : part;
                        versions.Add(filteredPart);
                    }
                }
                // Takes the last distinct part split on dots. A two-element result such as "5.1"
                // appends a "0", so digits "51" become "510". "Pelvator_1.2.3.zip" gives the last
                // part "1.2.3.zip", four elements, digits "123", and no suffix.
                var versionKept = versions.Distinct().LastOrDefault().Split('.');

                Regex nonDigits = new Regex("[^\\d]");
                var version = versions.Select(l => nonDigits.Replace(l, "")).Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().LastOrDefault();
                if (versionKept.Length == 2)
                {
                    version += "0";
                }

                // On a failed parse, such as no digits or overflow, Version stays unset while Name
                // is still filled in.
                if (int.TryParse(version, out int result))
                {
                    latestInstaller.Version = result.ToString();
                }
                
                latestInstaller.Name = Path.GetFileName(prefixedInstaller);

            }
            catch (Exception e)
            {
                _logger.Error("OfflineUpdate " + e.Message);
                return latestInstaller;
            }
            return latestInstaller;

        }

        /// <summary>
        /// Copies cache zips into ParentDir without overwriting files already there. A per-file
        /// IOException, such as a file still being written, is skipped silently; a listing failure
        /// is logged.
        /// </summary>
        private void CopyInstallersFromCache()
        {
            try
            {
                // The prefix test runs on the full path, not only the file name.
                var installersInCache = Directory.EnumerateFiles(_cacheDir, "*.zip", SearchOption.TopDirectoryOnly)
                .Where(f => f.Contains(InstallerPrefix) && f.EndsWith(InstallerExtension, StringComparison.OrdinalIgnoreCase))
                .Select(installer => Path.GetFileName(installer))
                    .ToList();

                foreach (var installer in installersInCache)
                {
                    try
                    {
                        if (!File.Exists(Path.Combine(ParentDir, installer)))
                        {
                            File.Copy(Path.Combine(_cacheDir, installer), Path.Combine(ParentDir, installer), false);
                        }
                    }
                    catch (DirectoryNotFoundException)
                    {
                    }
                    catch (IOException )
                    {
                        //If Installer is still copying to CACHE
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("CopyInstallersFromCache " + e.Message);

            }      
        }

        // Copies the new download installer to the public directory (users cannot download to this directory)
        private void CopyInstallersToCache()
        {
            // Copies in the other direction. Zips already present in the cache are never replaced.
            try
            {
                var installersInDownload = Directory.EnumerateFiles(ParentDir, "*.zip", SearchOption.TopDirectoryOnly)
                    .Where(f => f.Contains(InstallerPrefix) && f.EndsWith(InstallerExtension, StringComparison.OrdinalIgnoreCase))
                    .Select(installer => Path.GetFileName(installer))
                    .ToList();

                foreach (var installer in installersInDownload)
                {
                    try
                    {
                        if (!File.Exists(Path.Combine(_cacheDir, installer)))
                        {
                            File.Copy(Path.Combine(ParentDir, installer), Path.Combine(_cacheDir, installer), false);
                        }
                    }
                    catch (DirectoryNotFoundException)
                    {

                    }
                    catch (IOException)
                    {
                        //If Installer is still copying to CACHE
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("CopyInstallersToCache " + e.Message);

            }
        }

        /// <summary>
        /// Asks the server for the user's installer only when _active is true and a user name is
        /// given; null otherwise.
        /// </summary>
        private AgentInstallerDto CheckUserVersion(string userName)
        {
            if (_active.GetValueOrDefault())
            {
                if (!string.IsNullOrEmpty(userName))
                {
                    return _networkUtils.FetchClientInfo(userName);
                }

                _logger.Error("Active user not present!");
                return null;
            }

            _logger.Info("Auto update disabled - CheckUserVersion");
            return null;
        }

        /// <summary>
        /// Decides between admin-space self-update and user-space install or update, then refreshes
        /// Promtail settings, the Host copy and the native host registry entries. Returns true if
        /// either update path ran.
        /// </summary>
        private bool DownloadInstallersAndUpdate(AgentInstallerDto latestInstaller, User user)
        {
            bool result = false;
            bool isPelvatorInstalled = true;

            // Runs before GetIsHostExcluded refreshes _agentParameters below, so it sees the
            // previous pass's value or null.
            _promtail.UpdatePromtailScheduledTasks(_agentParameters, false);

            var newUpdaterDetected = NewAdminSpaceComponentsDetected(latestInstaller.Version);
            // True if any unpacked user lacks a version file, has version "0", or has a lower
            // version than its InstallerInfo offers.
            var isVersionMismatch = UsersVersionMismatch();
            var isHostExcluded = GetIsHostExcluded(user.UserName);

            _logger.Info($"newUpdaterDetected : {newUpdaterDetected} AutoUpdateDisabled : {AutoUpdateDisabled} " +
                         $"HostExcluded : {isHostExcluded}");

            // Syncs zips both ways so the parent folder holds the installer that user-space
            // install reads from.
            if (isVersionMismatch)
            {
                _logger.Info("There is a mismatch with userspace preparing unzip");
                CopyInstallers();
                isPelvatorInstalled = false;
            }

            // isPelvatorInstalled is false when the copy above already ran, which avoids a second
            // identical copy.
            if (newUpdaterDetected && !isHostExcluded && isPelvatorInstalled)
            {
                _logger.Info("There is only missmatch with admin space preparing unzip");
                CopyInstallers();
            }

            // Self-update needs a newer updater or components, auto-update enabled and this host
            // not excluded. The copy above can run even when this block does not.
            if (newUpdaterDetected && !AutoUpdateDisabled && !isHostExcluded)
            {
                CopyAdminSpaceComponents(latestInstaller, newUpdaterDetected, user.UserName);
                _restart.KillExtensionHost();
                _restart.ForceSystemRestart();
                result = true;
            }

            // Reached regardless of the self-update branch, so one pass can do both and trigger
            // the restart calls twice.
            if (isVersionMismatch)
            {
                UpdateOrInstallUserSpace();

                DeletePromtailOldVersion(_users, _pelvatorAppDataDir);
                _restart.KillExtensionHost();
                _restart.ForceSystemRestart();

                try
                {
                    // Creates an empty agentUpdated marker in each user's Pelvator folder that
                    // exists. A failure stops the remaining users but does not change the result.
                    foreach (var userToNotify in _users)
                    {
                        var agentUpdatedDir = userToNotify.AppDataPath + _pelvatorAppDataDir;

                        if (Directory.Exists(agentUpdatedDir))
                        {
                            var fileName = agentUpdatedDir + AgentUpdatedFile;

                            using (File.Create(fileName))
                            {
                            }

                            _logger.Debug($"{fileName} created");
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e.Message);
                }

                result = true;
            }

            _promtail.UpdateWindowsEventsInPromtailConf(_users, _pelvatorAppDataDir, _agentParameters);

            // The Promtail tasks, environment variables and proxy are refreshed unless the active
            // user's UnpackUserSpace is false. A proxy failure is logged and does not stop the
            // pass.
            if (user.UnpackUserSpace ?? true)
            {
                _promtail.UpdatePromtailScheduledTasks(_agentParameters, isVersionMismatch);
                _promtail.UpdateEnvVarsInPromtailConf(_users, _pelvatorAppDataDir);

                try
                {
                    _promtail.SetPromtailProxy(_users, _pelvatorAppDataDir);
                }
                catch (Exception e)
                {
                    _logger.Error("Issue Set proxy for promtail " + e.Message + " and stack: " + e.StackTrace);
                }
            }

            // Runs on every pass, independent of the update decisions above.
            CopyHost();

            // A null EnableExtension matches neither branch and leaves the registry unchanged.
            if (user.EnableExtension == true && (user.UnpackUserSpace ?? true))
            {
                RegistryUtil.AddHostsToRegistry(_logger);
            }
            else if (user.EnableExtension == false && (user.UnpackUserSpace ?? true))
            {
                RegistryUtil.RemoveNativeHostFromRegistry(_logger);
            }

            _logger.Info("Pelvator installed for all users");
            return result;
        }

        /// <summary>
        /// Copies the Host folder from ParentDir into the public cache. It copies when the target
        /// is missing, or when the two ObveLix.exe files fail the version comparison. Errors are
        /// logged only.
        /// </summary>
        private void CopyHost()
        {
            try
            {
                var hostDestination = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", "Host");
                var hostSource = Path.Combine(ParentDir, "Host");

                if (!Directory.Exists(hostDestination))
                {
                    Directory.CreateDirectory(hostDestination);
                    CopyHostFiles(hostSource, hostDestination);

                    // For a new target the host is stopped after the copy. For an existing one it
                    // is stopped before the files are overwritten.
                    _restart.KillExtensionHost();
                }
                else
                {
                    if (!VersionInstalled.VerifyExeVersionTwoExe(_logger, Path.Combine(ParentDir, "Host", "ObveLix.exe"), Path.Combine(hostDestination, "ObveLix.exe")))
                    {
                        _restart.KillExtensionHost();
                        CopyHostFiles(hostSource, hostDestination);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("CopyHostToCache " + e.Message);
            }
        }

        /// <summary>
        /// Mirrors the folder tree by textual path replacement and overwrites existing files. Files
        /// present only in the destination are left in place.
        /// </summary>
        private static void CopyHostFiles(string sourceHostFolder, string destinationHostFolder)
        {
            Directory.GetDirectories(sourceHostFolder, "*", SearchOption.AllDirectories).ToList().ForEach((dirPath) => {
                Directory.CreateDirectory(dirPath.Replace(sourceHostFolder, destinationHostFolder));
            
            });
            Directory.GetFiles(sourceHostFolder, "*.*", SearchOption.AllDirectories).ToList().ForEach((newPath) => {
                System.IO.File.Copy(newPath, newPath.Replace(sourceHostFolder, destinationHostFolder), true);
            });
        }

        /// <summary>
        /// In each user's logger folder holding two or more exe files, deletes the one with the
        /// smallest trailing number. Example: "x-3.exe" and "x-10.exe" give 3 and 10, so "x-3.exe"
        /// is removed. Only one file is removed per call.
        /// </summary>
        private void DeletePromtailOldVersion(List<User> users, string pelvatorFolder)
        {
            foreach (var user in users)
            {
                var loggerDir = user.AppDataPath + pelvatorFolder + "\\logger\\";

                if (Directory.Exists(loggerDir))
                {
                    var files = Directory.GetFiles(loggerDir, "*.exe");

                    if (files.Length >= 2)
                    {
                        _logger.Info("Found More Promtail files");

                        var oldestFile = files
                            .OrderBy(file => ExtractNumberFromFileName(file))
                            .First();

                        try
                        {
                            File.Delete(oldestFile);
                        }
                        catch (Exception e)
                        {
                            _logger.Error(
                                $"Cant delete Promtail old Version file {e}");
                        }
                    }
                }
            }
            
        }
        /// <summary>
        /// Returns the number after the last '-' in the file name, or 0 when that segment is not an
        /// integer. "a-b.exe" gives 0, so such files sort first.
        /// </summary>
        private int ExtractNumberFromFileName(string fileName)
        {

            var nameParts = Path.GetFileNameWithoutExtension(fileName).Split('-');
           
            if (nameParts.Length > 0 && int.TryParse(nameParts.Last(), out int number))
            {
                return number;
            }
            return 0; 
        }

        /// <summary>
        /// Deletes every directory whose path contains "Pelvator_" in ParentDir and in the public
        /// cache.
        /// </summary>
        private void RemoveUnzippedFolders()
        {
            try
            {
                var downloadedFolders = Directory.GetDirectories(ParentDir, "*", SearchOption.TopDirectoryOnly)
                    .Where(d => d.Contains("Pelvator_"));

                var publicCacheFolders = Directory.GetDirectories(_cacheDir, "*", SearchOption.TopDirectoryOnly)
                    .Where(d => d.Contains("Pelvator_"));

                // One try block covers the whole loop, so the first failed delete stops the rest
                // and is only logged.
                foreach (var unzippedFolder in downloadedFolders.Concat(publicCacheFolders))
                {
                    if (Directory.Exists(unzippedFolder))
                    {
                        DirectoryInfo unzippedFolderInfo = new DirectoryInfo(unzippedFolder);

                        unzippedFolderInfo.Delete(true);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.Message);
            }
        }

        /// <summary>
        /// Copies to the cache first, then back. After both, each folder holds the union of the
        /// zips, except for files that failed to copy.
        /// </summary>
        private void CopyInstallers()
        {
            CopyInstallersToCache();

            CopyInstallersFromCache();            
        }

        /// <summary>
        /// Gets the installer into the cache and the parent folder, extracts it in ParentDir, stops
        /// the admin components and runs the self-update.
        /// </summary>
        private void CopyAdminSpaceComponents(AgentInstallerDto latestInstaller, bool newUpdaterDetected, string admin)
        {
            var version = latestInstaller.Version;
            var attempt = "0";

            if (!string.IsNullOrEmpty(version))
            {
                attempt = version.Substring(Math.Max(0, version.Length - 2));
                version = version.Remove(Math.Max(0, version.Length - 2));
            }

            _logger.Info("New SW detected. Perform auto-update to version [" + version + "], attempt " + attempt);
            _logger.Debug("Admin space user: " + admin);

            //Copy Installer from Public folder to Pelvator admin App folder
            var userToRun = new User
            {
                InstallerInfo = latestInstaller,
                UserName = admin,
                AppDataPath = _cacheDir
            };

            // Runs before the existence check. A cached copy with a wrong checksum is deleted, so
            // the check below fails and a fresh download follows.
            ValidateCrc(latestInstaller);

            if (!File.Exists(_cacheDir + "\\" + latestInstaller.Name))
            {
                // DownloadInstaller also extracts the zip and verifies its checksum. Afterwards
                // both folders are trimmed to the newest installer, then cache zips are copied
                // into ParentDir.
                DownloadInstaller(userToRun, _cacheDir);
                Files.LeaveLastInstallerFiles(_cacheDir, NumberOfInstallersToLeaveInCache, _logger, InstallerExtension);
                Files.LeaveLastInstallerFiles(ParentDir, NumberOfInstallersToLeaveInCache, _logger, InstallerExtension);
               
                CopyInstallersFromCache();
            }

            // shouldSkipReinit is false, so an existing extracted folder is deleted and extracted
            // again.
            UnzipInstaller(latestInstaller, false);

            var userToRunAdmin = new User
            {
                InstallerInfo = latestInstaller,
                UserName = admin,
                AppDataPath = ParentDir
            };

            // Always true when reached from DownloadInstallersAndUpdate, because that is its only
            // caller and it only calls here when the flag is set.
            if (newUpdaterDetected)
            {
                _logger.Debug("Restart required");
                StopPelvatorAdmin();
            }

            SelectMode(userToRunAdmin, UpdateMode.SelfUpdate);
        }

        /// <summary>
        /// Extracts ParentDir\name.zip into a same-named folder. With shouldSkipReinit an existing
        /// folder is reused; otherwise it is deleted first.
        /// </summary>
        private void UnzipInstaller(AgentInstallerDto latestInstaller, bool shouldSkipReinit)
        {
            var pathToUnzip = Path.Combine(ParentDir, Path.GetFileNameWithoutExtension(latestInstaller.Name));
            if (Directory.Exists(pathToUnzip))
            {
                if (shouldSkipReinit)
                {
                    return;
                }

                DirectoryInfo unzippedFolderInfo = new DirectoryInfo(pathToUnzip);
                unzippedFolderInfo.Delete(true);
            }

            ExtractZipFile(Path.Combine(ParentDir, latestInstaller.Name), pathToUnzip, _logger);
            _logger.Info("Unzip " + pathToUnzip);
        }

        private void ValidateCrc(AgentInstallerDto latestInstaller)
        {
            // The file name comes from the last segment of DownloadUrl. On a mismatch that file is
            // deleted from the cache and from ParentDir, and deletion errors are logged.
            if (!Files.IsChecksumEqual(_cacheDir, latestInstaller.DownloadUrl, latestInstaller.Checksum, out var calculatedHash))
            {
                try
                {
                    var name = Path.GetFileName(latestInstaller.DownloadUrl);
                    var file = _cacheDir + name;

                    _logger.Info($"Installer CRC mismatch : {file}");

                    if (File.Exists(file))
                    {
                        File.Delete(file);
                        _logger.Info($"Installer : {file} deleted!");
                    }
                    else
                    {
                        _logger.Info($"Installer CRC mismatch and not found : {file}");
                    }

                    file = ParentDir + name;

                    if (File.Exists(file))
                    {
                        File.Delete(file);
                        _logger.Info($"Installer : {file} deleted!");
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e.ToString());
                }
            }
        }

        /// <summary>
        /// For each user with UnpackUserSpace true, runs a clean install when there is no version
        /// file or the version is "0", and an update otherwise. Then it runs the EvdaVex user-space
        /// step, removes installer zips from those user folders and triggers the admin task.
        /// </summary>
        private void UpdateOrInstallUserSpace()
        {
            foreach (var user in _users)
            {
                if (user.UnpackUserSpace != null && user.UnpackUserSpace.Value)
                {
                    var installed = VersionInstalled.Load(user.AppDataPath + _pelvatorAppDataDir);

                    var version = installed?.Version;
                    var attempt = "0";
                    if (!string.IsNullOrEmpty(version))
                    {
                        attempt = version.Substring(Math.Max(0, version.Length - 2));
                        version = version.Remove(Math.Max(0, version.Length - 2));
                    }
                    _logger.Info("Version installed:  " + version + ", attempt " + attempt);

                    if (installed == null || installed.Version.Equals("0"))
                    {
                        CleanInstallUserSpace(user, true);
                    }
                    else
                    {
                        UpdateUserSpace(user, installed, true);
                    }
                }
            }

            // Runs once after the loop, even when no user was unpacked.
            _evdaVex.Execute($"--update-userspace --work-dir=\"{GarleVik.FileSystem.AdminRootPathProvider.RootPath}\"");

            string error = null;
            foreach (var user in _users)
            {
                if (user.UnpackUserSpace != null && user.UnpackUserSpace.Value)
                {
                    Files.RemoveInstallerFiles(user.AppDataPath + _pelvatorAppDataDir, out error, InstallerExtension);
                    LogErrorForInstallerRemoval(error);
                }
            }

            _logger.Info("Run Admin task");
            RunAdminTask();
        }

        private void RunAdminTask()
        {
            ScheduledTasks.RunAdminTask(_logger);
        }

        /// <summary>
        /// Updates one user's components to InstallerInfo's version. Nothing happens when
        /// auto-update is disabled (null counts as disabled), the offered version is "0", or the
        /// installed version string equals the offered one.
        /// </summary>
        private void UpdateUserSpace(User user, VersionInstalled versionInstalled, bool restartRequired)
        {
            if (user == null)
            {
                return;
            }

            if ((user?.DisableAutoUpdate ?? true) || user.InstallerInfo?.Version == "0")
            {
                _logger.Info("Disabled update for user : " + user.UserName);
                return;
            }

            var version = versionInstalled.Version;

            var attempt = "0";

            if (!string.IsNullOrEmpty(version))
            {
                attempt = version.Substring(Math.Max(0, version.Length - 2));
                version = version.Remove(Math.Max(0, version.Length - 2));
            }
            _logger.Debug($"{user.UserName} version installed {version}, attempt {attempt}");

            if (versionInstalled.Version.Equals(user.InstallerInfo.Version))
            {
                return;
            }

            version = user.InstallerInfo.Version;

            attempt = "0";
            if (!string.IsNullOrEmpty(version))
            {
                attempt = version.Substring(Math.Max(0, version.Length - 2));
                version = version.Remove(Math.Max(0, version.Length - 2));
            }
            _logger.Info($"Components version mismatch. Perform update to version [{version} attempt {attempt}]");

            // A missing zip is downloaded, which also extracts it. A present zip reuses an
            // existing extracted folder if there is one.
            if (!File.Exists(ParentDir + "\\" + user.InstallerInfo.Name))
            {
                _logger.Debug(
                    $"Installer {user.InstallerInfo.Name} not found in {ParentDir}, will be downloaded");
                DownloadInstaller(user, ParentDir);
            }
            else
            {
                UnzipInstaller(user.InstallerInfo, true);
            }

            // Both callers in this class pass true, so user components are always stopped before
            // the installer runs.
            if (restartRequired)
            {
                _logger.Debug("Restart required");
                StopPelvatorUser();
            }

            SelectMode(user, UpdateMode.ComponentUpdate);
        }

        /// <summary>
        /// Reads pid.txt from the user's Pelvator folder and force-kills that process through
        /// PowerShell. A missing or unreadable file is logged as an error, and non-numeric content
        /// is ignored.
        /// </summary>
        private void KillJavaByPID(User user)
        {
            try
            {
                var pid = File.ReadAllText(user.AppDataPath + _pelvatorAppDataDir + "\\pid.txt");
                if (!String.IsNullOrEmpty(pid) && int.TryParse(pid.Trim(), out var pidNumber))
                {
                    var javaKillCommand = $"taskkill /pid {pidNumber} /f";
                    _logger.Debug($"Kill java component (if running) pid {pidNumber}");
                    _powershell.RunCommand(javaKillCommand);
                }
            }
            catch (Exception e)
            {
                _logger.Error($"error: {e.Message}");
            }
        }

        /// <summary>
        /// Like UpdateUserSpace but without the disabled or same-version checks, and it runs in
        /// FullInstall mode.
        /// </summary>
        private void CleanInstallUserSpace(User user, bool restartRequired)
        {
            var version = user.InstallerInfo.Version;
            var attempt = "0";

            if (!string.IsNullOrEmpty(version))
            {
                attempt = version.Substring(Math.Max(0, version.Length - 2));
                version = version.Remove(Math.Max(0, version.Length - 2));
            }
            _logger.Info($"Components not found for {user.UserName}. Perform install in version [{version}], " +
                                            $"attempt {attempt}");

            if (!File.Exists(ParentDir + "\\" + user.InstallerInfo.Name))
            {
                _logger.Debug(
                    $"Installer {user.InstallerInfo.Name} not found in {ParentDir}, will be downloaded");
                DownloadInstaller(user, ParentDir);
            }
            else
            {
                UnzipInstaller(user.InstallerInfo, true);
            }

            if (restartRequired)
            {
                _logger.Debug("Restart required");
                StopPelvatorUser();
            }

            SelectMode(user, UpdateMode.FullInstall);
        }

        /// <summary>
        /// Returns true at the first user with UnpackUserSpace true who lacks a version file, has
        /// version "0", or is offered a higher number. Unparsable versions count as 0.
        /// </summary>
        private bool UsersVersionMismatch()
        {
            foreach (var user in _users)
            {
                if (user.UnpackUserSpace == true)
                {
                    var installed = VersionInstalled.Load(user.AppDataPath + _pelvatorAppDataDir);

                    int.TryParse(installed?.Version, out var installedVersion);
                    int.TryParse(user?.InstallerInfo?.Version, out var providedVersion);

                    if (installed == null || installed.Version.Equals("0") || providedVersion > installedVersion)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Stops admin components through EvdaVex, then blocks for WaitForComponentTermination
        /// minutes.
        /// </summary>
        private void StopPelvatorAdmin()
        {
            _logger.Debug("Terminate all admin space components except Updater");
            CallPelvatorStop(false);
            Thread.Sleep(TimeUtils.MinToMs(WaitForComponentTermination));
        }

        /// <summary>
        /// After the user-space stop and the wait, each user's recorded process is killed by PID as
        /// well.
        /// </summary>
        private void StopPelvatorUser()
        {
            _logger.Debug("Terminate all user components");
            CallPelvatorStop(true);

            Thread.Sleep(TimeUtils.MinToMs(WaitForComponentTermination));

            foreach (var user in _users)
            {
                KillJavaByPID(user);
            }
        }
        /// <summary>
        /// Downloads when the zip is absent from dir, copies it into the cache if missing there,
        /// extracts it, then checks the checksum. An exception or a checksum failure ends the whole
        /// process with exit code 1.
        /// </summary>
        private void DownloadInstaller(User user, string dir)
        {
            try
            {
                Directory.CreateDirectory(dir);
                var checksum = user.InstallerInfo.Checksum;

                // Download returns the stored file name, which is used for every path below
                // instead of InstallerInfo.Name.
                var installerName = !File.Exists(dir + user.InstallerInfo.Name)
                    ? _networkUtils.Download(dir, user.InstallerInfo.DownloadUrl)
                    : user.InstallerInfo.Name;

                if (!System.IO.File.Exists(_cacheDir + user.InstallerInfo.Name))
                {
                    File.Copy(Path.Combine(dir, installerName), Path.Combine(_cacheDir, installerName), false);
                }

                var pathToUnzip = Path.Combine(dir, Path.GetFileNameWithoutExtension(installerName));
                if (Directory.Exists(pathToUnzip))
                {
                    DirectoryInfo unzippedFolderInfo = new DirectoryInfo(pathToUnzip);
                    unzippedFolderInfo.Delete(true);
                }
                ExtractZipFile(Path.Combine(dir, installerName), pathToUnzip, _logger);
                _logger.Info("Unzip " + pathToUnzip);

                if (string.IsNullOrEmpty(installerName))
                {
                    return;
                }

                LogFileInfo(dir + installerName);

                bool isHashInvalid = true;
                // Up to five checks, 60 seconds apart, about five minutes in all. The first match
                // returns.
                for (int attempt = 0; attempt < 5; attempt++)
                {
                    if (!Files.IsChecksumEqual(dir, user.InstallerInfo.DownloadUrl, checksum, out var calculatedHash))
                    {
                        _logger.Error("Installer Checksum not valid.");
                        _logger.Debug(calculatedHash);
                        System.Threading.Thread.Sleep(60 * 1000); //1min
                    }
                    else
                    {
                        isHashInvalid = false;
                        break;
                    }
                }

                if (!isHashInvalid) { return; }

                // The bad zip is removed from dir before the process exits.
                _logger.Error("Installer Checksum not valid after 5 minutes. Download failed!");
                string error = null;
                Files.RemoveWithName(dir, user.InstallerInfo.Name, out error);
                LogErrorForInstallerRemoval(error);
                Environment.Exit(1);
            }
            catch (Exception e)
            {
                _logger.Error("Download Installer error " + e.Message);
                Environment.Exit(1);
            }
        }

        private void LogFileInfo(string path)
        {
            FileInfo finfo = new FileInfo(path);

            if (!finfo.Exists)
            {
                return;
            }

            _logger.Debug($"File path: {path}");
            _logger.Debug($"File Size in Bytes: {finfo.Length}");
            _logger.Debug($"Is ReadOnly: {finfo.IsReadOnly}");
            _logger.Debug($"Creation time: {finfo.CreationTime}");
            _logger.Debug($"Last access time: {finfo.LastAccessTime}");
            _logger.Debug($"Last write time: {finfo.LastWriteTime}");
        }

        private void LogErrorForInstallerRemoval(string error)
        {
            if (!String.IsNullOrEmpty(error))
            {
                _logger.Error($"Unable to remove installers {error}");
            }
        }

        /// <summary>
        /// Dispatches to self-update, component update or full install. Only the self-update result
        /// is checked.
        /// </summary>
        private void SelectMode(User user, UpdateMode mode)
        {
            switch (mode)
            {
                case UpdateMode.SelfUpdate:
                {
                    if (!SelfUpdate(user))
                    {
                        // A failed self-update sets _active to false, so CheckUserVersion returns
                        // null on later passes of this instance.
                        _active = false;
                        _logger.Error($"Updater application self update failed. Try to restore");
                        Restore();
                    }
                    break;
                }
                case UpdateMode.ComponentUpdate:
                {
                    _logger.Debug("Update all required components");
                    ComponentUpdate(user);
                    break;
                }
                case UpdateMode.FullInstall:
                {
                    _logger.Debug("Install all required components");
                    FullInstall(user);
                    break;
                }
            }
        }

        /// <summary>
        /// True when the offered version is higher than the running updater's, or when any of the
        /// five admin executables fails the version check against it. Example: "12401" over a
        /// running "12301" is a new updater.
        /// </summary>
        private bool NewAdminSpaceComponentsDetected(string provided)
        {
            int.TryParse(provided, out var providedVersion);
            int.TryParse(VersionProvider.Version, out var runningVersion);

            var newUpdaterDetected = providedVersion > runningVersion;

            if (newUpdaterDetected)
            {
                var version = provided;
                var attempt = "0";
                if (!string.IsNullOrEmpty(version))
                {
                    attempt = version.Substring(Math.Max(0, version.Length - 2));
                    version = version.Remove(Math.Max(0, version.Length - 2));
                }
                _logger.Info("Updater version mismatch " + version + " attempt " + attempt);
            }

            var actExe = VersionInstalled.VerifyExeVersion(_logger, ParentDir + ActivatorExe, provided);
            var bootstrap = VersionInstalled.VerifyExeVersion(_logger, ParentDir + BootstrapperExe, provided);
            var monitor = VersionInstalled.VerifyExeVersion(_logger, ParentDir + MonitorExe, provided);
            var perfguard = VersionInstalled.VerifyExeVersion(_logger, ParentDir + PerfguardExe, provided);
            var host = VersionInstalled.VerifyExeVersion(_logger, ParentDir + HostExe, provided);
            
            var newComponentsDetected = !actExe || !bootstrap || !monitor || !perfguard || !host;
            


            return newUpdaterDetected || newComponentsDetected;
        }

        /// <summary>
        /// Self-update targets the parent of the root path with only the Empty component. The empty
        /// versionPath makes PerformUpdate return before any version verification or version file
        /// write.
        /// </summary>
        private bool SelfUpdate(User user)
        {
            var components = new List<ComponentType> { ComponentType.Empty };
            var installerConfig = BuildInstallerConfigurationParam(
                UpdateModeArg,
                components, Directory.GetParent(Paths.GetRootPath()).ToString());
            var updaterConfiguration = new UpdaterConfiguration(user.InstallerInfo.Name,
                UpdateMode.SelfUpdate,
                installerConfig);
            return PerformUpdate(user, updaterConfiguration, "") == UpdateSucceeded; // Self updater does not require to store version file
        }

        /// <summary>
        /// Uses the same three components as FullInstall; the two differ only in the mode passed
        /// on. The PerformUpdate result is discarded.
        /// </summary>
        private void ComponentUpdate(User user)
        {
            var components = new List<ComponentType>
            {
                ComponentType.Processor,
                ComponentType.Recorder,
                ComponentType.Supervisor
            };
            var installerConfig = BuildInstallerConfigurationParam(InstallModeArg, components, user.AppDataPath + _pelvatorAppDataDir);
            var updaterConfiguration = new UpdaterConfiguration(user.InstallerInfo.Name, UpdateMode.ComponentUpdate,
                installerConfig);
            PerformUpdate(user, updaterConfiguration, user.AppDataPath + _pelvatorAppDataDir);
        }

        private void FullInstall(User user)
        {
            var components = new List<ComponentType>
            {
                ComponentType.Processor,
                ComponentType.Recorder,
                ComponentType.Supervisor
            };
            var installerConfig = BuildInstallerConfigurationParam(InstallModeArg, components, user.AppDataPath + _pelvatorAppDataDir);
            var updaterConfiguration = new UpdaterConfiguration(user.InstallerInfo.Name, UpdateMode.FullInstall,
                installerConfig);
            
            PerformUpdate(user, updaterConfiguration, user.AppDataPath + _pelvatorAppDataDir);
        }

        /// <summary>
        /// The validation only logs problems; the configuration is built and returned anyway. The
        /// escaped JSON string is used only for the debug log.
        /// </summary>
        private InstallerConfiguration BuildInstallerConfigurationParam(
            string installationType,
            List<ComponentType> components,
            string path)
        {
            ValidateUrlsAndPath(path);

            var installerConfiguration = new InstallerConfiguration
            {
                Path = path,
                ServerUrl = _serverUrl,
                AdminUrl = _adminUrl,
                BaseUrl = _baseUrl,
                Storage = _storage,
                InstallationType = installationType,
                Components = components
            };
            var serializedConfiguration = JsonConvert.SerializeObject(installerConfiguration);
            serializedConfiguration = serializedConfiguration.Replace("\"", "\\\"");
            _logger.Debug("Serialized configuration " + serializedConfiguration);

            return installerConfiguration;
        }

        private void ValidateUrlsAndPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                _logger.Error("Error parsing installation path");
            }

            if (string.IsNullOrEmpty(_storage))
            {
                _logger.Error("Error parsing storage path");
            }

            if (!ValidateUri(_serverUrl))
            {
                _logger.Error("Error parsing ServerUrl: " + _serverUrl);
            }

            if (!ValidateUri(_adminUrl))
            {
                _logger.Error("Error parsing adminUrl: " + _adminUrl);
            }

            if (!ValidateUri(_baseUrl))
            {
                _logger.Error("Error parsing BaseUrl: " + _baseUrl);
            }
        }

        private bool ValidateUri(string uri)
        {
            return Uri.TryCreate(uri, UriKind.Absolute, out var uriResult)
                   && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Passes a user-space or admin-space stop argument to EvdaVex. Exceptions are logged and
        /// not rethrown.
        /// </summary>
        private void CallPelvatorStop(bool userSpaceStop)
        {
            try
            {
                var arguments = string.Empty;
                if (userSpaceStop)
                {
                    _logger.Info("pelvator stop-user space");

                    arguments = "--updater-stop-user";
                }
                else
                {
                    _logger.Info("pelvator stop-admin space");
                    arguments = "--updater-stop";
                }

                _evdaVex.Execute(arguments);
            }
            catch (Exception e)
            {
                _logger.Error($"StopPelvatorApplications : {e}");
            }
        }

        /// <summary>
        /// Starts the applications through EvdaVex with a fixed argument; exceptions are only
        /// logged.
        /// </summary>
        private void CallPelvatorStart()
        {
            _logger.Info("StartPelvatorApplications");
            try
            {
                _logger.Info("pelvator start");
                _evdaVex.Execute("--pelvator-start");
            }
            catch (Exception e)
            {
                _logger.Error($"StartPelvatorApplications : {e}");
            }
        }

        private void Restore()
        {
        }

        /// <summary>
        /// Builds the silent-install configuration, runs the matching update class, and for
        /// user-space modes verifies the processor, recorder, supervisor and OCR versions before
        /// storing the version file. Returns UpdateFailed when the configuration is null, on any
        /// exception, or when Prepare or Update fails.
        /// </summary>
        private int PerformUpdate(User user, UpdaterConfiguration configuration, string versionPath)
        {
            var version = VersionProvider.Version;
            var attempt = "0";
            if (!string.IsNullOrEmpty(version))
            {
                attempt = version.Substring(Math.Max(0, version.Length - 2));
                version = version.Remove(Math.Max(0, version.Length - 2));
            }
            _logger.Info("NorbeVo version " + version + " attempt " + attempt);
            _logger.Info("NorbeVo:\n" +
                         $"Mode = {configuration?.GetUpdateMode()}\n" +
                         $"Components = {configuration?.GetConfiguration()}\n" +
                         "Installer = " + configuration?.GetInstallerName());

            if (configuration == null)
            {
                _logger.Error("Configuration empty");
                return UpdateFailed;
            }

            var type = configuration.GetUpdateMode();
            var resultCode = UpdateSucceeded;

            try
            {
                // Stores the silent-install configuration and constructs the installer. Any
                // exception here returns UpdateFailed through the catch.
                var message = CreateConfigurationAndInstallers(configuration, out var components);

                UpdateBase update = null;

                switch (type)
                {
                    case UpdateMode.SelfUpdate:
                        _logger.Debug("Self update mode " + message);
                        update = new SelfUpdate(_logger, configuration.GetInstallerName(), ParentDir, _cacheDir);
                        break;

                    case UpdateMode.ComponentUpdate:
                        _logger.Debug("Component update mode:[configuration=" + message + "]");
                        // components comes from ToList and is never null, so this check always
                        // passes.
                        if (components != null)
                        {
                            update = new ComponentUpdate(_logger, user.AppDataPath + _pelvatorAppDataDir,
                                configuration.GetInstallerName(), ParentDir);
                        }

                        break;

                    case UpdateMode.FullInstall:
                        _logger.Debug("Full install mode:[configuration=" + message + "]");
                        if (components != null)
                        {
                            update = new ComponentUpdate(_logger, user.AppDataPath + _pelvatorAppDataDir,
                                configuration.GetInstallerName(), ParentDir);
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if (update != null)
                {
                    // Update runs only if Prepare succeeded; either one returning false marks the
                    // run failed.
                    if (!update.Prepare() || !update.Update())
                    {
                        resultCode = UpdateFailed;
                    }
                }

                // The self-update passes an empty versionPath and always returns here.
                if (resultCode == UpdateFailed || string.IsNullOrEmpty(versionPath))
                {
                    return resultCode;
                }

                var newInstalled = new VersionInstalled();

                _userAppDataPath = user.AppDataPath + _pelvatorAppDataDir;
                _logger.Info("Verify HL version");
                // int.Parse throws on a non-numeric version; the catch turns that into
                // UpdateFailed.
                if (newInstalled.VerifyProcessorVersion(_userAppDataPath, int.Parse(user.InstallerInfo.Version))
                    && VersionInstalled.VerifyExeVersion(_logger, _userAppDataPath + RecorderZenveRaExe,
                        user.InstallerInfo.Version)
                    && VersionInstalled.VerifyExeVersion(_logger, _userAppDataPath + SupervisorPelvatorExe,
                        user.InstallerInfo.Version)
                    && VersionInstalled.VerifyExeVersion(_logger, _userAppDataPath + PelvatorOcrExe,
                        user.InstallerInfo.Version))
                {
                    _logger.Info("Version correct after update");

                    newInstalled.Version = user.InstallerInfo.Version;
                    // The second argument is true only for ComponentUpdate.
                    newInstalled.Store(versionPath, type.Equals(UpdateMode.ComponentUpdate)); //Do not log during self-update
                    deleteOldConfigFiles(_userAppDataPath);
                }
                else
                {
                    // The result code stays successful, but no version file is written, so the
                    // next pass's UsersVersionMismatch still sees the old version.
                    _logger.Error("Version mismatch after update!");
                }
            }
            catch (Exception e)
            {
                _logger.Error("Exception: " + e.StackTrace);
                return UpdateFailed;
            }

            return resultCode;
        }

        /// <summary>
        /// Deletes two fixed config files from the user's Pelvator folder. Each is tried
        /// separately, so one failure does not stop the other.
        /// </summary>
        private void deleteOldConfigFiles(string path)
        {
            var filesToDelete = new List<string>();

            filesToDelete.Add("patterns.json");
            filesToDelete.Add("offline_configuration.json");

            foreach (var fileName in filesToDelete)
            {
                try
                {
                    var filePath = path + "\\" + fileName;

                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                        _logger.Debug("File: " + filePath + " deleted successfully.");
                    }
                    else
                    {
                        _logger.Debug("File: " + filePath + " not found.");
                    }
                }
                catch (Exception e)
                {
                    _logger.Error("Exception when deleting " + fileName + ": " + e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Requests the user's parameters with host, user and agent version headers. Returns them
        /// only on 200 with a body; other statuses give null, and an exception falls back to the
        /// stored offline configuration.
        /// </summary>
        private AgentParametersDto GetParameters(string userName)
        {
            try
            {
                var headers = new Dictionary<string, string>
                {
                    { HostName, Environment.MachineName },
                    { UserName, userName },
                    { AgentVersion, GetAgentVersion() }
                };

                var status = RestCaller.Call(_endpoint + userName, out AgentParametersDto agentParameters, headers);

                // Runs before the status check, so the configuration provider gets whatever was
                // deserialized, even for a non-OK response.
                ConfigurationProvider.UpdateConfiguration(userName, agentParameters);

                if (HttpStatusCode.OK.Equals(status) && agentParameters != null)
                {
                    return agentParameters;
                }
            }
            catch (Exception)
            {
                _logger.Error("Cannot determine if auto update disabled Check if Offline config exist");
                
                return ConfigurationProvider.GetConfig(userName);
            }

            return null;
        }

        /// <summary>
        /// Fetches parameters again and, on 200, stores them in _agentParameters. Returns true when
        /// any non-empty entry in the semicolon-separated exclusion list occurs,
        /// case-insensitively, within the machine name. Example: "build;lab" matches machine
        /// "LAB-07".
        /// </summary>
        private bool GetIsHostExcluded(string userName)
        {
            try
            {
                var machineName = Environment.MachineName.ToLower();

                var headers = new Dictionary<string, string>
                {
                    { HostName, Environment.MachineName },
                    { UserName, userName },
                    { AgentVersion, GetAgentVersion() }
                };

                var status = RestCaller.Call(_endpoint + userName, out AgentParametersDto agentParameters, headers);

                if (HttpStatusCode.OK.Equals(status) && agentParameters != null)
                {
                    _agentParameters = agentParameters;
                    var hosts = agentParameters.HostsToExcludeFromUpdate;

                    if (String.IsNullOrEmpty(hosts))
                    {
                        return false;
                    }

                    if (hosts.Split(';').Any(host => !String.IsNullOrEmpty(host) && machineName.Contains(host.ToLower())))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("Cannot determine if auto update disabled. " + e.Message);
                _agentParameters = null;
                return false;
            }

            return false;
        }

        /// <summary>
        /// Serializes the configuration for logging, maps component types to Component instances,
        /// validates and stores the silent-install configuration, and returns the serialized text.
        /// </summary>
        private string CreateConfigurationAndInstallers(UpdaterConfiguration configuration,
            out List<Component> components)
        {
            var installerName = configuration.GetInstallerName();
            var installerConfig = configuration.GetConfiguration();
            var message = JsonConvert.SerializeObject(installerConfig);

            _logger.Debug("Report to supervisor: " + message);

            components = installerConfig.Components
                .Select(componentType => Component.Of(componentType))
                .ToList();

            ValidateUrlsAndPath(installerConfig.Path);

            SilentInstallConfigurationBuilder
                .Construct(installerConfig)
                .Store();

            // The object is not kept, so only its constructor's effects matter here.
            new NorbeVo.Installer.Installer(installerName, _logger);

            return message;
        }
        
        /// <summary>
        /// Extracts file entries into outFolder and creates their directories as needed. Entries
        /// resolving outside the folder are skipped. An error stops extraction, leaves already
        /// written files in place, and is only logged.
        /// </summary>
        private static void ExtractZipFile(string archiveFilenameIn, string outFolder, ILogger logger)
        {
            ZipFile zf = null;
            try
            {
                using var fs = File.OpenRead(archiveFilenameIn);

                zf = new ZipFile(fs);

                var outFolderFull = Path.GetFullPath(outFolder);
                // The trailing separator keeps a sibling such as "out2" from passing the prefix
                // test meant for "out".
                if (!outFolderFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    outFolderFull += Path.DirectorySeparatorChar;
                }

                foreach (ZipEntry zipEntry in zf)
                {
                    if (zipEntry.IsFile)
                    {
                        var entryFileName = zipEntry.Name;

                        var fullZipToPath = Path.GetFullPath(Path.Combine(outFolder, entryFileName));
                        // An entry such as "..\a.dll" resolves outside the target folder and is
                        // logged and skipped.
                        if (!fullZipToPath.StartsWith(outFolderFull, StringComparison.OrdinalIgnoreCase))
                        {
                            logger.Error("Skipping archive entry outside target folder: " + entryFileName);
                            continue;
                        }

                        var buffer = new byte[4096]; // 4K пространство

                        var zipStream = zf.GetInputStream(zipEntry);

                        var directoryName = Path.GetDirectoryName(fullZipToPath);
                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(directoryName);
                        }

                        using (var streamWriter = File.Create(fullZipToPath))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("error: " + e.Message);
                return;
            }
            finally
            {
                // IsStreamOwner makes Close also close the file stream, which the using
                // declaration disposes as well.
                if (zf != null)
                {
                    zf.IsStreamOwner = true;
                    zf.Close();
                }
            }
        }

        private string GetAgentVersion()
        {
            try
            {
                var agentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                var lastIndex = agentVersion.LastIndexOf('.');
                return agentVersion.Remove(lastIndex);
            }
            catch (Exception e)
            {
                _logger.Error("Unable to GetAgentVersion " + e.Message);
                return "";
            }
        }
    }
}
