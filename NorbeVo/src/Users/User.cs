using GarleVik.KiotaModels.Models;

namespace NorbeVo.Users
{
    /// <summary>
    /// A logged-on user the updater works for; the parameters fetched for the user are copied into
    /// the nullable flags.
    /// </summary>
    public class User
    {
        public string UserName { get; set; }
        public string UserNameWithDomain { get; set; }
        /// <summary>
        /// The profile's AppData folder, without a trailing backslash.
        /// </summary>
        public string AppDataPath { get; set; }
        public AgentInstallerDto InstallerInfo { get; set; }
        public bool? DisableAutoUpdate { get; set; }
        public bool? EnableExtension { get; set; }
        public bool? UnpackUserSpace { get; set; }

        public override string ToString()
        {
            return $"{UserNameWithDomain} ({AppDataPath})";
        }
    }
}
