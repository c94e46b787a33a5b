using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.FileSystem;
using GarleVik.Log;
using Microsoft.Win32.TaskScheduler;
using NorbeVo.Users;

namespace NorbeVo.Update;

/// <summary>
/// One update step (Prepare, then Update), and the scheduled tasks the updater registers.
/// </summary>
public abstract class UpdateBase
{
    private const string AdminTask = "PelvatorAdmin";
    private const string PerfGuardTask = "PelvatorPerfGuard";
    private const string PromtailTask = "PelvatorPromtail_";

    protected ILogger _logger;

    protected UpdateBase(ILogger logger)
    {
        _logger = logger;
    }

    public abstract bool Prepare();

    public abstract bool Update();

    /// <summary>
    /// "PelvatorAdmin": the bootstrapper of the admin space, as SYSTEM, at boot and every
    /// minutes minutes.
    /// </summary>
    public static void RegisterAdminTask(ILogger logger, int minutes)
    {
        var exe = Path.Combine(AdminRootPathProvider.RootPath, "periodicals", "bootstrapper", "PelvatorBootstrapper.exe");
        RegisterTask(logger, AdminTask, exe, "", minutes, "SYSTEM", TaskLogonType.ServiceAccount, true);
    }

    public static void RegisterPerfGuardTask(ILogger logger, int period)
    {
        var exe = Path.Combine(AdminRootPathProvider.RootPath, "PelvatorPerfGuard", "PelvatorPerfGuard.exe");
        RegisterTask(logger, PerfGuardTask, exe, "", period, "SYSTEM", TaskLogonType.ServiceAccount, true);
    }

    /// <summary>
    /// "PelvatorPromtail_&lt;user&gt;": the newest promtail*.exe of the user's logger folder with its
    /// promtail_config.yaml, in the user's session, started again every period minutes if it stopped.
    /// </summary>
    public static void RegisterPromtailTask(ILogger logger, int period, User user, UpdateConfiguration config)
    {
        var loggerDir = $"{user.AppDataPath}{config.AppDataPath}\\logger";
        var exe = Directory.Exists(loggerDir) ? Directory.GetFiles(loggerDir, "promtail*.exe").OrderByDescending(File.GetLastWriteTime).FirstOrDefault() : null;
        if (exe == null)
        {
            logger.Error("No promtail executable in " + loggerDir);
            return;
        }
        RegisterTask(logger, PromtailTask + user.UserName, exe, "-config.file=promtail_config.yaml", period,
            user.UserNameWithDomain, TaskLogonType.InteractiveToken, false);
    }

    private static void RegisterTask(ILogger logger, string name, string exe, string args, int minutes,
        string userId, TaskLogonType logonType, bool atBoot)
    {
        try
        {
            using var ts = new TaskService();
            var td = ts.NewTask();
            td.RegistrationInfo.Description = name + " scheduled task";
            td.Settings.DisallowStartIfOnBatteries = false;
            td.Settings.StopIfGoingOnBatteries = false;
            td.Settings.StartWhenAvailable = true;
            td.Settings.ExecutionTimeLimit = TimeSpan.Zero;
            td.Settings.MultipleInstances = TaskInstancesPolicy.IgnoreNew;
            if (logonType == TaskLogonType.ServiceAccount)
                td.Principal.RunLevel = TaskRunLevel.Highest;
            td.Principal.LogonType = logonType;

            var trigger = new TimeTrigger { StartBoundary = DateTime.Now.AddMinutes(1) };
            trigger.Repetition.Interval = TimeSpan.FromMinutes(Math.Max(1, minutes));
            td.Triggers.Add(trigger);
            if (atBoot)
                td.Triggers.Add(new BootTrigger());
            td.Actions.Add(new ExecAction(exe, args, Path.GetDirectoryName(exe)));

            var task = ts.RootFolder.RegisterTaskDefinition(name, td, TaskCreation.CreateOrUpdate, userId, null, logonType);
            logger.Info(task != null ? "Task registered: " + name : "Task not registered: " + name);
        }
        catch (Exception e)
        {
            logger.Error("Register task " + name + " error: " + e.Message);
        }
    }
}
