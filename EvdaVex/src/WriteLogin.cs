using GarleVik.Log;
using GarleVik.Utils;
using Newtonsoft.Json;

namespace EvdaVex
{
    /// <summary>
    /// Keeps the login time of the user running this tool, as the supervisor's
    /// PackageManager.GetLastLogon reads it back: Public\PelvatorCache\lastLogin_&lt;user&gt;.json,
    /// a JSON date in UTC.
    /// </summary>
    public class WriteLogin
    {
        private readonly ILogger _logger;

        public WriteLogin(ILogger logger)
        {
            _logger = logger;
        }

        public bool Execute()
        {
            var path = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", $"lastLogin_{Environment.UserName}.json");
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(DateTime.UtcNow));
                _logger.Info("Login written to " + path);
                return true;
            }
            catch (Exception e)
            {
                _logger.Error($"Cannot write login [path={path}, exception={e.Message}]");
                return false;
            }
        }
    }
}
