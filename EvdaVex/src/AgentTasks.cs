using System.Diagnostics;
using GarleVik.Log;
using Microsoft.Win32.TaskScheduler;
using Task = Microsoft.Win32.TaskScheduler.Task;

namespace EvdaVex
{
    /// <summary>
    /// The agent's scheduled tasks, as NorbeVo registers them, and its processes.
    /// </summary>
    internal static class AgentTasks
    {
        internal const string Client = "ZenveRa_";
        internal const string Admin = "PelvatorAdmin";
        internal const string PerfGuard = "PelvatorPerfGuard";
        internal const string Promtail = "PelvatorPromtail_";
        internal const string OldLogin = "PelvatorLogin";

        internal static readonly Action<Task> Start = task => { task.Enabled = true; task.Run(); };
        internal static readonly Action<Task> Enable = task => task.Enabled = true;
        internal static readonly Action<Task> Stop = task => { task.Stop(); task.Enabled = false; };
        internal static readonly Action<Task> Delete = task => task.Folder.DeleteTask(task.Name);

        /// <summary>
        /// Applies the action to every task whose name starts with one of the prefixes; false when
        /// the tasks cannot be read or changed.
        /// </summary>
        internal static bool ForEach(ILogger logger, Action<Task> action, params string[] prefixes)
        {
            try
            {
                using var ts = new TaskService();
                foreach (var task in ts.RootFolder.Tasks.Where(t => prefixes.Any(t.Name.StartsWith)).ToList())
                {
                    logger.Info("Scheduled task " + task.Name);
                    action(task);
                }
                return true;
            }
            catch (Exception e)
            {
                logger.Error("Scheduled tasks error: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Kills every process of the given names; false when one could not be killed.
        /// </summary>
        internal static bool Kill(ILogger logger, IEnumerable<string> names)
        {
            return Kill(logger, names.SelectMany(Process.GetProcessesByName));
        }

        internal static bool Kill(ILogger logger, IEnumerable<Process> processes)
        {
            var result = true;
            foreach (var process in processes)
            {
                try
                {
                    logger.Info($"Terminating {process.ProcessName}, pid: {process.Id}");
                    process.Kill();
                    process.WaitForExit(10000);
                }
                catch (Exception e)
                {
                    logger.Error($"Unable to kill process [PID = {process.Id}, name = {process.ProcessName}]: {e.Message}");
                    result = false;
                }
            }
            return result;
        }
    }
}
