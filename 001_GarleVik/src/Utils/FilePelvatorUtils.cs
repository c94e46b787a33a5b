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
            if (string.IsNullOrEmpty(version) || !Directory.Exists(dir)) return;
            foreach (var folder in Directory.GetDirectories(dir, InstallerPrefix + "*"))
            {
                if (Path.GetFileName(folder).Contains(version)) continue;
                try
                {
                    Directory.Delete(folder, true);
                    logger.Info("Deleted old version folder " + folder);
                }
                catch (Exception e)
                {
                    logger.Error("Cannot delete " + folder + ": " + e.Message);
                }
            }
        }

        public static void DeleteNonMatchingZipFiles(string dir, string version, ILogger logger)
        {
            if (string.IsNullOrEmpty(version) || !Directory.Exists(dir)) return;
            foreach (var zip in Directory.GetFiles(dir, InstallerPrefix + "*.zip"))
            {
                if (Path.GetFileName(zip).Contains(version)) continue;
                try
                {
                    File.Delete(zip);
                    logger.Info("Deleted old version installer " + zip);
                }
                catch (Exception e)
                {
                    logger.Error("Cannot delete " + zip + ": " + e.Message);
                }
            }
        }
    }
}
