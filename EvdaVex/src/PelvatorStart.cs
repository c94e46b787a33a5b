using GarleVik.Log;

namespace EvdaVex
{
    /// <summary>
    /// Enables and runs the agent's tasks: the supervisor of each user, the admin bootstrapper and
    /// PerfGuard. The forced start first sets the agent enabled again.
    /// </summary>
    public class PelvatorStart
    {
        private readonly ILogger _logger;
        private readonly bool _force;

        public PelvatorStart(ILogger logger, bool force)
        {
            _logger = logger;
            _force = force;
        }

        public bool Execute()
        {
            if (_force && !PelvatorAgentDisabled.WriteAgentEnabled(_logger, true))
                return false;
            return AgentTasks.ForEach(_logger, AgentTasks.Start, AgentTasks.Client, AgentTasks.Admin, AgentTasks.PerfGuard);
        }
    }
}
