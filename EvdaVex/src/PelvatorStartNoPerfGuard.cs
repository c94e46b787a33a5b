using GarleVik.Log;

namespace EvdaVex
{
    /// <summary>
    /// Enables and runs the supervisor and admin tasks, leaving PerfGuard as it is.
    /// </summary>
    public class PelvatorStartNoPerfGuard
    {
        private readonly ILogger _logger;

        public PelvatorStartNoPerfGuard(ILogger logger)
        {
            _logger = logger;
        }

        public bool Execute()
        {
            return AgentTasks.ForEach(_logger, AgentTasks.Start, AgentTasks.Client, AgentTasks.Admin);
        }
    }
}
