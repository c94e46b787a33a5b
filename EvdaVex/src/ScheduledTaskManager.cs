using GarleVik.Configuration;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.FileSystem;
using GarleVik.Log;
using NorbeVo.Update;

namespace EvdaVex
{
    /// <summary>
    /// Registers the admin tasks as the updater does: PelvatorAdmin, and PerfGuard with the period
    /// of admin_config.json.
    /// </summary>
    public class ScheduledTaskManager
    {
        private readonly PelvatorMainLogger _logger;

        public ScheduledTaskManager(PelvatorMainLogger logger)
        {
            _logger = logger;
        }

        public bool Execute()
        {
            try
            {
                return ScheduledTasks.RegisterAdminTasks(_logger, true, false, AdminConfig(_logger));
            }
            catch (Exception e)
            {
                _logger.Error("Scheduled tasks registration error: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// admin_config.json in the admin root, or the defaults when it cannot be read.
        /// </summary>
        internal static Config AdminConfig(ILogger logger)
        {
            try
            {
                return ConfigurationParser.Parse<Config>(Path.Combine(AdminRootPathProvider.RootPath, "admin_config.json")) ?? new Config();
            }
            catch (Exception e)
            {
                logger.Error("Cannot read admin_config.json: " + e.Message);
                return new Config();
            }
        }
    }
}
