using GarleVik.FileSystem;
using GarleVik.Log;
using GarleVik.Utils;

namespace EvdaVex
{
    /// <summary>
    /// Removes what the agent keeps outside the user spaces. Both removals answer true when
    /// something could not be removed.
    /// </summary>
    public class AdminSpaceManager
    {
        private readonly ILogger _logger;

        public AdminSpaceManager(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Empties Public\PelvatorCache; its logs folder, where this run writes, stays.
        /// </summary>
        public bool RemoveCache()
        {
            var cache = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache");
            return RemoveContent(cache, Path.Combine(cache, "logs"));
        }

        /// <summary>
        /// Empties the admin root; the folder this tool runs from stays.
        /// </summary>
        public bool RemoveAdminSpace(string workDir)
        {
            return RemoveContent(workDir, AppContext.BaseDirectory);
        }

        private bool RemoveContent(string dir, string keep)
        {
            if (!Directory.Exists(dir))
                return false;

            var failed = false;
            keep = Path.TrimEndingDirectorySeparator(Path.GetFullPath(keep)) + Path.DirectorySeparatorChar;
            foreach (var entry in Directory.GetFileSystemEntries(dir))
            {
                if (keep.StartsWith(Path.GetFullPath(entry) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (!Files.RemoveTree(entry, out var error))
                {
                    _logger.Error($"Cannot remove {entry}: {error}");
                    failed = true;
                }
            }
            _logger.Info("Removed content of " + dir);
            return failed;
        }
    }
}
