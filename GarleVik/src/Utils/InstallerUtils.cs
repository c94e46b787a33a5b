using GarleVik.KiotaModels.Models;

namespace GarleVik.Utils
{
    public static class InstallerUtils
    {
        /// <summary>
        /// A copy of the installer description, so a user's version can be changed alone.
        /// </summary>
        public static AgentInstallerDto InstallerOld(AgentInstallerDto installer)
        {
            return new AgentInstallerDto
            {
                Checksum = installer.Checksum,
                DownloadUrl = installer.DownloadUrl,
                Name = installer.Name,
                Version = installer.Version
            };
        }
    }
}
