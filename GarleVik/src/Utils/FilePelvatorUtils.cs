using GarleVik.Log;

namespace GarleVik.Utils
{
    /// <summary>
    /// Removes installer leftovers ("Pelvator_..." folders and zips) of versions other than the
    /// running one.
    /// </summary>
    public static class FilePelvatorUtils
    {
        private const string InstallerPrefix = "Pelvator_";

        public static void DeleteNonMatchingDirectories(string dir, string version, ILogger logger)
        {
            DeleteNonMatching(dir, version, logger, d => Directory.GetDirectories(d, InstallerPrefix + "*"), folder => Directory.Delete(folder, true));
        }

        public static void DeleteNonMatchingZipFiles(string dir, string version, ILogger logger)
        {
            DeleteNonMatching(dir, version, logger, d => Directory.GetFiles(d, InstallerPrefix + "*.zip"), File.Delete);
        }

        private static void DeleteNonMatching(string dir, string version, ILogger logger, Func<string, string[]> list, Action<string> delete)
        {
            if (string.IsNullOrEmpty(version) || !Directory.Exists(dir)) return;
            foreach (var entry in list(dir))
            {
                if (Path.GetFileName(entry).Contains(version)) continue;
                try
                {
                    delete(entry);
                    logger.Info("Deleted old version " + entry);
                }
                catch (Exception e)
                {
                    logger.Error("Cannot delete " + entry + ": " + e.Message);
                }
            }
        }
    }
}
