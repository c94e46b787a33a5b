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
    /// on or not. RemoveClient and UpdateUrl answer true when they failed.
    /// </summary>
    public class UserSpaceManager
    {
        private readonly ILogger _logger;
        private readonly string _appDataPath = new UpdateConfiguration().AppDataPath;

        public UserSpaceManager(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Takes the agent's extension out of every user's Firefox profiles; Chrome and Edge are
        /// restored through the registry.
        /// </summary>
        public void PelvatorRestore()
        {
            var users = Users();
            if (users.Count > 0)
                PluginInstaller.UninstallUserPlugin(BrowserEnum.Firefox, users[0].UserNameWithDomain, users);
        }

        public bool RemoveClient()
        {
            var failed = false;
            foreach (var user in Users())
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
                foreach (var user in Users())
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
            var users = Users();
            foreach (var user in users)
            {
                PluginInstaller.UninstallUserPlugin(BrowserEnum.Chrome, user.UserNameWithDomain, users);
                PluginInstaller.UninstallGPOOfflinePlugin(BrowserEnum.Chrome, user.UserNameWithDomain, users);
            }
        }

        private string UserSpace(User user) => user.AppDataPath + _appDataPath;

        /// <summary>
        /// The profiles under the users folder that hold a user space.
        /// </summary>
        private List<User> Users()
        {
            return Directory.GetDirectories(PathUtil.GetVolumenDriveForUsersCatalog())
                .Select(profile => new User { UserName = Path.GetFileName(profile), UserNameWithDomain = Path.GetFileName(profile), AppDataPath = Path.Combine(profile, "AppData") })
                .Where(user => Directory.Exists(UserSpace(user)))
                .ToList();
        }
    }
}
