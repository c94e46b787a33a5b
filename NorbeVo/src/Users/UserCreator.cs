using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.Log;
using GarleVik.Utils;

namespace NorbeVo.Users
{
    /// <summary>
    /// Creates the user-space root (AppData\Roaming\ZenveRa) of every session user that has none
    /// yet, so the updater can install into it.
    /// </summary>
    public class UserCreator
    {
        private readonly ILogger _logger;
        private readonly string _serverUrl;

        public UserCreator(ILogger logger, string serverUrl)
        {
            _logger = logger;
            _serverUrl = serverUrl;
        }

        public void Run()
        {
            foreach (var user in new UsersMonitor(_logger).Users)
            {
                var userSpace = user.AppDataPath + new UpdateConfiguration().AppDataPath;
                if (Directory.Exists(userSpace)) continue;
                Directory.CreateDirectory(userSpace);
                _logger.Info($"User space created for {user} (server {_serverUrl})");
            }
        }
    }
}
