using GarleVik.Log;
using NorbeVo.Update;
using NorbeVo.Users;

namespace EvdaVex
{
    /// <summary>
    /// Registers the promtail task of each session user whose task is missing or disabled, as the
    /// updater's Promtail does.
    /// </summary>
    public class PromtailStart
    {
        private readonly ILogger _logger;

        public PromtailStart(ILogger logger)
        {
            _logger = logger;
        }

        public bool Execute()
        {
            try
            {
                Promtail.RegisterPromtailtasks(_logger, new UsersMonitor(_logger).Users.ToList(), ScheduledTaskManager.AdminConfig(_logger).UpdateConfiguration);
                return true;
            }
            catch (Exception e)
            {
                _logger.Error("Promtail start error: " + e.Message);
                return false;
            }
        }
    }
}
