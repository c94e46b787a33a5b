using GarleVik.Log;

namespace EvdaVex
{
    /// <summary>
    /// Enables the agent's tasks again after a stop disabled them, without running them.
    /// </summary>
    public class PelvatorEnableTasks
    {
        private readonly ILogger _logger;

        public PelvatorEnableTasks(ILogger logger)
        {
            _logger = logger;
        }

        public bool Execute()
        {
            return AgentTasks.ForEach(_logger, AgentTasks.Enable, AgentTasks.Client, AgentTasks.Admin, AgentTasks.PerfGuard, AgentTasks.Promtail);
        }
    }
}
