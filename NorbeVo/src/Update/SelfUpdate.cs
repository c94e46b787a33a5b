using GarleVik.Configuration;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.FileSystem;
using GarleVik.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NorbeVo.Update;

public class SelfUpdate : UpdateBase
{
    private const string AdminPrefix = "admin_";
    private readonly string _destinationDir = string.Empty;
    private readonly string _installerName = string.Empty;
    private readonly string _parentDir = string.Empty;

    public SelfUpdate(ILogger logger, string installerName, string parentDir, string destinationDir) : base(logger)
    {
        _installerName = installerName;
        _parentDir = parentDir;
        _destinationDir = destinationDir;
    }


    public override bool Prepare()
    {
        return PrepareBackup();
    }

    /// <summary>
    ///     Backup client before update
    /// </summary>
    /// <returns></returns>
    private bool PrepareBackup()
    {
        Files.CopyAll(new DirectoryInfo(Paths.GetRootPath() + "\\updater"),
            new DirectoryInfo(Paths.GetRootPath() + "\\updater_backup"));
        return true;
    }

    /// <summary>
    /// Update client and copy files from updated installer
    /// </summary>
    /// <returns></returns>
    public override bool Update()
    {
        try
        {
            var tmpFoldername = Path.GetFileNameWithoutExtension(_installerName);
            var tempDirectory = Path.Combine(_parentDir, tmpFoldername);

            var newConfig = ConfigurationParser.Parse<Config>(Path.Combine(AdminRootPathProvider.RootPath, "admin_config.json"));
            var adminConf = System.IO.File.ReadAllText(Path.Combine(AdminRootPathProvider.RootPath, "admin_config.json"));
            var json = JObject.Parse(adminConf);

            if (!string.IsNullOrEmpty(tempDirectory) && Directory.Exists(tempDirectory))
            {
                var dirs = Directory.GetDirectories(tempDirectory);
                foreach (var d in dirs)
                {
                    var di = new DirectoryInfo(d);
                    var targetDi = new DirectoryInfo(_destinationDir + di.Name);

                    // Copies only the first admin_ folder whose target does not exist yet;
                    // existing admin_ folders are removed first, and break stops after one.
                    if (di.Name.ToLower().Contains(AdminPrefix) && targetDi.Exists == false)
                    {
                        _logger.Info("Remove folder " + targetDi.Name + " and copy from " + di.Name);
                        Files.RemoveFolder(_destinationDir, AdminPrefix);
                        Files.CopyAll(di, targetDi);

                        // The config is read again after the copy, since the new folder may have
                        // replaced it.
                        string confDataOldPath = Path.Combine(AdminRootPathProvider.RootPath, "admin_config.json");
                        var oldConfig = System.IO.File.ReadAllText(Path.Combine(AdminRootPathProvider.RootPath, "admin_config.json"));
                        var oldJson = JObject.Parse(oldConfig);

                        // Values from the reread file override the ones read before the copy, and
                        // arrays are unioned, so no entries are lost on either side.
                        var migrated = MergeConfig(json, oldJson);
                        var migratedConfig = (Config)new JsonSerializer().Deserialize(new JTokenReader(migrated), typeof(Config));

                        ConfigurationParser.Serialize(confDataOldPath, migratedConfig);
                        //end of migration
                       
                        // move bootstrapper
                        Files.CopyAll(new DirectoryInfo(d + "\\periodicals\\bootstrapper"), new DirectoryInfo(Paths.GetRootPath() + "\\bootstrapper"));  
                        Files.CopyAll(new DirectoryInfo(d + "\\PelvatorPerfGuard"), new DirectoryInfo(Paths.GetRootPath() + "\\..\\PelvatorPerfGuard"));
                        Files.CopyAll(new DirectoryInfo(d + "\\EvdaVex"), new DirectoryInfo(Paths.GetRootPath() + "\\..\\EvdaVex"));
                        break;
                    }
                }
            }
        }
        catch (Exception e)
        {
            _logger.Error(e.Message);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Fallback to the server URL if base URL wasn't set in configuration yet
    /// </summary>
    /// <param name="baseUrl"></param>
    /// <param name="serverUrl"></param>
    /// <returns></returns>
    static string HandleOldJsonWithoutNewUrl(string baseUrl, string serverUrl)
    {
        if (baseUrl.Contains("@BaseUrl@"))
        {
            return serverUrl.Replace("/engine", "");
        }
        return baseUrl;
    }
    /// <summary>
    /// Merge config fileds that are not in our configuration
    /// </summary>
    /// <param name="sourceConfig"></param>
    /// <param name="newConfig"></param>
    /// <returns></returns>
    static JObject MergeConfig(JObject sourceConfig, JObject newConfig)
    {
        // This changes sourceConfig itself and returns it.
        sourceConfig.Merge(newConfig, new JsonMergeSettings
        {
            MergeArrayHandling = MergeArrayHandling.Union
        });
        return sourceConfig;
    }
}
