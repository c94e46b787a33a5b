using System.Diagnostics;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.Log;
using NorbeVo.Update;

namespace EvdaVex
{
    /// <summary>
    /// Stops the agent. bootstrapper and updater name the caller, whose own process and task stay
    /// (the bootstrapper runs as task PelvatorAdmin); a stop they ask for only ends processes, and
    /// their next run starts the agent again. Any other stop also ends and disables the tasks, so
    /// the agent stays down until --pelvator-start or --pelvator-enable-tasks. userOnly stops the
    /// user spaces only; noPerfGuard leaves PerfGuard running.
    /// </summary>
    public class PelvatorStop
    {
        private readonly ILogger _logger;
        private readonly bool _bootstrapper;
        private readonly bool _updater;
        private readonly bool _userOnly;
        private readonly bool _noPerfGuard;

        public PelvatorStop(ILogger logger, bool bootstrapper, bool updater, bool userOnly, bool noPerfGuard)
        {
            _logger = logger;
            _bootstrapper = bootstrapper;
            _updater = updater;
            _userOnly = userOnly;
            _noPerfGuard = noPerfGuard;
        }

        public bool Execute()
        {
            var result = true;
            var tasks = new List<string> { AgentTasks.Client };
            var processes = new List<string> { "BelsaVik", "ZenveRa", "PelvatorOcr" };
            if (!_userOnly)
            {
                processes.AddRange(new[] { "ElneNor", "TalvaNor" });
                if (!_noPerfGuard)
                {
                    tasks.Add(AgentTasks.PerfGuard);
                    processes.Add("PelvatorPerfGuard");
                }
                if (!_bootstrapper && !_updater)
                {
                    tasks.Add(AgentTasks.Admin);
                    processes.AddRange(new[] { "PelvatorBootstrapper", "NorbeVo" });
                }
                new Restart(_logger).KillExtensionHost();
            }

            if (!_bootstrapper && !_updater)
                result = AgentTasks.ForEach(_logger, AgentTasks.Stop, tasks.ToArray());

            result &= AgentTasks.Kill(_logger, processes);
            result &= AgentTasks.Kill(_logger, Process.GetProcessesByName("javaw").Where(IsProcessor));
            return result;
        }

        /// <summary>
        /// The processor is a java run from a user space (AppData\Roaming\ZenveRa).
        /// </summary>
        private static bool IsProcessor(Process process)
        {
            try
            {
                return process.MainModule.FileName.Contains(new UpdateConfiguration().AppDataPath);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes every task of the agent, including the old login tasks.
        /// </summary>
        public void RemoveAdminTasks()
        {
            AgentTasks.ForEach(_logger, AgentTasks.Delete, AgentTasks.Client, AgentTasks.Admin, AgentTasks.PerfGuard, AgentTasks.Promtail, AgentTasks.OldLogin);
        }
    }
}
