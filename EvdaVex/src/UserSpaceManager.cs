using GarleVik;
using GarleVik.Configuration;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.FileSystem;
using GarleVik.Log;
using GarleVik.Utils;
using NorbeVo.Registry;
using NorbeVo.Update;
using NorbeVo.Users;

namespace EvdaVex
{
    /// <summary>
    /// Works on the user spaces (AppData\Roaming\ZenveRa) of every profile on the machine, logged
    /// on or not, as they were when the manager was made. RemoveClient and UpdateUrl answer true
    /// when they failed.
    /// </summary>
    public class UserSpaceManager
    {
        private readonly ILogger _logger;
        private readonly string _appDataPath = new UpdateConfiguration().AppDataPath;
        private readonly List<User> _users;

        public UserSpaceManager(ILogger logger)
        {
            _logger = logger;
            _users = Directory.GetDirectories(PathUtil.GetVolumenDriveForUsersCatalog())
                .Select(profile => new User { UserName = Path.GetFileName(profile), UserNameWithDomain = Path.GetFileName(profile), AppDataPath = Path.Combine(profile, "AppData") })
                .Where(user => Directory.Exists(UserSpace(user)))
                .ToList();
        }

        /// <summary>
        /// Takes the agent's extension out of every user's Firefox profiles; Chrome and Edge are
        /// restored through the registry.
        /// </summary>
        public void PelvatorRestore()
        {
            if (_users.Count > 0)
                PluginInstaller.UninstallUserPlugin(BrowserEnum.Firefox, _users[0].UserNameWithDomain, _users);
        }

        public bool RemoveClient()
        {
            var failed = false;
            foreach (var user in _users)
            {
                if (!Files.RemoveTree(UserSpace(user), out var error))
                {
                    _logger.Error($"Cannot remove user space of {user}: {error}");
                    failed = true;
                }
            }
            return failed;
        }

        /// <summary>
        /// Copies the URLs of the admin root's network_config.json into each user space's one.
        /// </summary>
        public bool UpdateUrl(string workDir)
        {
            try
            {
                var admin = ConfigurationParser.Parse<Network>(Path.Combine(workDir, "network_config.json"));
                foreach (var user in _users)
                {
                    var path = Path.Combine(UserSpace(user), "network_config.json");
                    var network = File.Exists(path) ? ConfigurationParser.Parse<Network>(path) ?? new Network() : new Network();
                    network.BaseUrl = admin.BaseUrl;
                    network.ServerUrl = admin.ServerUrl;
                    network.AdminUrl = admin.AdminUrl;
                    ConfigurationParser.Serialize(path, network);
                    _logger.Info("Urls updated in " + path);
                }
                return false;
            }
            catch (Exception e)
            {
                _logger.Error("Update user space urls error: " + e.Message);
                return true;
            }
        }

        public void KillExtensionHost()
        {
            new Restart(_logger).KillExtensionHost();
        }

        /// <summary>
        /// Removes the Chrome extension's policy entries (store and offline) of every user.
        /// </summary>
        public void CleanChromeRegistryForUsers()
        {
            foreach (var user in _users)
            {
                PluginInstaller.UninstallUserPlugin(BrowserEnum.Chrome, user.UserNameWithDomain, _users);
                PluginInstaller.UninstallGPOOfflinePlugin(BrowserEnum.Chrome, user.UserNameWithDomain, _users);
            }
        }

        private string UserSpace(User user) => user.AppDataPath + _appDataPath;
    }
}
