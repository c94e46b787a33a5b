using System.Globalization;
using GarleVik.Utils;
using Newtonsoft.Json;

namespace BelsaVik.Package
{
    public partial class PackageManager
    {
        /// <summary>
        /// The login time EvdaVex --write-login keeps per user, under &lt;users&gt;\Public\PelvatorCache:
        /// a JSON date string in UTC, as JsonConvert.SerializeObject(DateTime.UtcNow) writes it.
        /// {0} is the bare login (Environment.UserName).
        /// </summary>
        public const string LastLoginFileName = "lastLogin_{0}.json";

        /// <summary>
        /// The last login in UTC as yyyy-MM-ddTHH:mm:ssZ, or "" when none was written.
        /// </summary>
        private string GetLastLogon()
        {
            var path = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", string.Format(LastLoginFileName, Environment.UserName));
            try
            {
                var login = JsonConvert.DeserializeObject<DateTime>(File.ReadAllText(path));
                return login.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                _logger.Error($"Cannot read last login [path={path}, exception={ex.Message}]");
                return string.Empty;
            }
        }
    }
}
