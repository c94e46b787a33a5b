using GarleVik.Log;
using GarleVik.Utils;
using Newtonsoft.Json;

namespace EvdaVex
{
    /// <summary>
    /// Records that the user switched the agent off: Public\PelvatorCache\AgentEnabled.json holds
    /// false, which the supervisor and the updater read.
    /// </summary>
    public class PelvatorAgentDisabled
    {
        private readonly ILogger _logger;

        public PelvatorAgentDisabled(ILogger logger)
        {
            _logger = logger;
        }

        public bool Execute()
        {
            return WriteAgentEnabled(_logger, false);
        }

        public static bool WriteAgentEnabled(ILogger logger, bool enabled)
        {
            var path = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", "AgentEnabled.json");
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(enabled, Formatting.Indented));
                logger.Info($"AgentEnabled set to {enabled}");
                return true;
            }
            catch (Exception e)
            {
                logger.Error($"Could not write file [path={path}, exception={e.Message}]");
                return false;
            }
        }
    }
}
