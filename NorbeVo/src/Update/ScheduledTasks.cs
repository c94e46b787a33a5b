using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.Log;
using NorbeVo.Users;
using Microsoft.Win32.TaskScheduler;
using System.Diagnostics;
using Task = Microsoft.Win32.TaskScheduler.Task;

namespace NorbeVo.Update;

public class ScheduledTasks
{
    private const string PELVATOR_CLIENT = "ZenveRa_";
    private const string ADMIN_TASK = "PelvatorAdmin";

    public static void RegisterUserTasks(ILogger logger, UsersMonitor usersMonitor, UpdateConfiguration config)
    {
        foreach (var taskUser in usersMonitor.Users)
        {
            // Only users with UnpackUserSpace explicitly false get a client task; both null and
            // true are skipped.
            if (taskUser.UnpackUserSpace == null || taskUser.UnpackUserSpace == true)
            {
                logger.Debug("Skip registering task for : " + taskUser.UserName);
                continue;
            }

            using (TaskService ts = new TaskService())
            {
                // Removes the task under its old name so two tasks do not start the supervisor.
                var oldTaskName = @"\PelvatorLogin_" + taskUser.UserName;
                var oldTask = ts.GetTask(oldTaskName);
                if (oldTask != null)
                {
                    oldTask.Enabled = false;
                    oldTask.Folder.DeleteTask(oldTask.Name);
                }
            }

            logger.Debug("Register task for user " + taskUser.UserNameWithDomain);
            var task = RegisterUserTask(logger, taskUser, config, PELVATOR_CLIENT);

            // Waits for the first run, which is started during registration, to reach a steady
            // state before it is checked.
            Thread.Sleep(5000);
            //reregister task if state changed to wrong
            if (task == null || task.State == TaskState.Queued || task.State == TaskState.Unknown)
            {
                var name = $"{PELVATOR_CLIENT}{taskUser.UserName}";
                logger.Info("Scheduled task : " + name + " state incorrect. Reregister!");

                using (TaskService ts = new TaskService())
                {
                    ts.RootFolder.DeleteTask(name, false);
                    var t = RegisterUserTask(logger, taskUser, config, PELVATOR_CLIENT);
                    if (t != null)
                    {
                        logger.Info("Re registered scheduled task : " + name);
                    }
                }
            }

        }
    }

    public static bool RegisterAdminTasks(PelvatorMainLogger logger, bool registerTask, bool registerTasksIfNeeded, Config? config)
    {
        // With neither flag set, nothing is registered and false is returned.
        if (!registerTask && !registerTasksIfNeeded)
        {
            return false;


        }
        using (TaskService ts = new TaskService())
        {
            var oldTaskName = @"\PelvatorLogin";
            var oldTask = ts.GetTask(oldTaskName);
            if (oldTask != null)
            {
                oldTask.Enabled = false;
                oldTask.Folder.DeleteTask(oldTask.Name);
            }
        }
        logger.Info("Register task mode");
        UpdateBase.RegisterAdminTask(logger, 1);
        // The perf guard task is registered only when the config has a period; the admin task is
        // always registered.
        if (config?.UpdateConfiguration?.Period is not null)
        {
            UpdateBase.RegisterPerfGuardTask(logger, config.UpdateConfiguration.Period);
        }
        return true;
    }

    public static void RunAdminTask(ILogger logger)
    {
        try
        {
            using (TaskService ts = new TaskService())
            {
                // Searches subfolders too; if no task matches, nothing runs.
                var t = ts.FindTask(ADMIN_TASK, true);
                t?.Run();
            }
        }
        catch (Exception e)
        {
            logger.Error("Run admin task execution error: " + e.Message);
        }
    }

    /// <summary>
    /// Register user task
    /// </summary>
    private static Task? RegisterUserTask(ILogger logger,
            User user,
            UpdateConfiguration config,
            string prefix)
    {
        try
        {
            logger.Info("Register scheduled task for " + user.UserNameWithDomain);
            var taskName = prefix + user.UserName;
            using (TaskService ts = new TaskService())
            {
                var td = ts.NewTask();
                td.RegistrationInfo.Description = taskName + " scheduled task";

                td.Settings.DisallowStartIfOnBatteries = false;
                td.Settings.StopIfGoingOnBatteries = false;
                td.Settings.StartWhenAvailable = true;
                // Zero means no time limit, so the supervisor is never stopped for running too
                // long.
                td.Settings.ExecutionTimeLimit = TimeSpan.Zero;
                td.Settings.Priority = ProcessPriorityClass.High;

                var minutes = 5;
                var trigger = new TimeTrigger();
                trigger.Repetition.Interval = TimeSpan.FromMinutes(minutes);
                // The first run is about 2 minutes from now, rounded down to the whole minute.
                // Near midnight the date below is still today's, so the start can fall about a day
                // earlier.
                var tt = "T" + DateTime.Now.AddMinutes(2).ToString("HH:mm:00");

                trigger.StartBoundary = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + tt);

                // An interactive token runs the task in the user's session with no stored
                // password, and only while that user is logged on.
                td.Principal.LogonType = TaskLogonType.InteractiveToken;

                td.Triggers.Add(trigger);
                var BelsaVikPath = $"{user.AppDataPath}{config.AppDataPath}\\supervisor\\BelsaVik.exe";
                var BelsaVikWorkDir = $"{user.AppDataPath}{config.AppDataPath}\\supervisor";

                td.Actions.Add(new ExecAction(BelsaVikPath, "", BelsaVikWorkDir));

                Task? task = ts.RootFolder.RegisterTaskDefinition(
                    taskName,
                    td,
                    TaskCreation.CreateOrUpdate,
                    user.UserNameWithDomain,
                    null,
                    TaskLogonType.InteractiveToken);

                logger.Debug(task != null ? "Task created" : "Task not created");
                // Runs the task right away instead of waiting for the first trigger.
                task?.Run();
                return task;
            }
        }
        catch (Exception ex)
        {
            logger.Error("Register task script execution error: " + ex.Message);
        }
        return null;
    }
}
