using GarleVik.Log;
using NorbeVo.Update;
using NorbeVo.Users;

namespace EvdaVex
{
    /// <summary>
    /// Ends and disables the promtail task of each session user, as the updater's Promtail does.
    /// </summary>
    public class PromtailStop
    {
        private readonly ILogger _logger;

        public PromtailStop(ILogger logger)
        {
            _logger = logger;
        }

        public bool Execute()
        {
            try
            {
                var users = new UsersMonitor(_logger).Users.ToList();
                new Promtail(_logger, users, ScheduledTaskManager.AdminConfig(_logger).UpdateConfiguration, null).PromtailStopCall(users);
                return true;
            }
            catch (Exception e)
            {
                _logger.Error("Promtail stop error: " + e.Message);
                return false;
            }
        }
    }
}
