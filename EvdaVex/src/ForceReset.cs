using GarleVik.Log;

namespace EvdaVex
{
    /// <summary>
    /// Puts the agent back to its installed state and starts it: stops everything, copies the
    /// admin root's URLs into the user spaces, registers the admin tasks and starts the agent
    /// enabled. Every step runs; true when all succeeded.
    /// </summary>
    public class ForceReset
    {
        private readonly PelvatorMainLogger _logger;

        public ForceReset(PelvatorMainLogger logger)
        {
            _logger = logger;
        }

        public bool Execute(string workDir)
        {
            var result = new PelvatorStop(_logger, false, false, false, false).Execute();
            result &= !new UserSpaceManager(_logger).UpdateUrl(workDir);
            result &= new ScheduledTaskManager(_logger).Execute();
            result &= new PelvatorStart(_logger, true).Execute();
            return result;
        }
    }
}
