using System.Reflection;
using GarleVik.Configuration;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.FileSystem;
using GarleVik.Log;
using GarleVik.Utils;
using GarleVik.Version;
using NorbeVo.Registry;
using NorbeVo.Update;
using NorbeVo.Users;

namespace NorbeVo
{
    /// <summary>
    /// Started from periodicals\updater (its working directory): registers the admin tasks when
    /// asked (--register-task, --register-tasks-if-needed), cleans other versions and runs one update.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            PelvatorMainLogger.ConfigureLogger(Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", "logs", "updater.log"));
            var logger = new PelvatorMainLogger();
            try
            {
                VersionProvider.Construct(Assembly.GetExecutingAssembly().GetName().Version?.ToString());
                logger.Info("NorbeVo start " + VersionProvider.VersionToPrint);
                PluginInstaller.Init(logger);

                var config = ConfigurationParser.Parse<Config>(Path.Combine(AdminRootPathProvider.RootPath, "admin_config.json"));
                var network = PathUtil.ParseAdminStaticNetwork();
                var usersMonitor = new UsersMonitor(logger);
                var users = usersMonitor.Users.ToList();

                ScheduledTasks.RegisterAdminTasks(logger, args.Contains("--register-task"), args.Contains("--register-tasks-if-needed"), config);

                var updater = new Updater(config, network.AdminUrl, network.ServerUrl, network.BaseUrl, logger, users, network.Storage, usersMonitor);
                updater.cleanAgentWithOldVersions();
                updater.PrepareUpdate();
                return 0;
            }
            catch (Exception e)
            {
                logger.Error("NorbeVo failed: " + e);
                return 1;
            }
        }
    }
}
