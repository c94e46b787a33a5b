using GarleVik.Log;
using NorbeVo.Update;

namespace EvdaVex
{
    /// <summary>
    /// Ends the admin space's components for the updater, which keeps running: the activator,
    /// the bootstrapper, the metrics collector, PerfGuard and the extension host.
    /// </summary>
    public class UpdaterStop
    {
        private readonly ILogger _logger;

        public UpdaterStop(ILogger logger)
        {
            _logger = logger;
        }

        public bool Execute()
        {
            new Restart(_logger).KillExtensionHost();
            return AgentTasks.Kill(_logger, new[] { "ElneNor", "PelvatorBootstrapper", "TalvaNor", "PelvatorPerfGuard" });
        }
    }
}
