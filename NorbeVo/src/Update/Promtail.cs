using GarleVik;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.FileSystem;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Models;
using GarleVik.Utils;
using NorbeVo.Users;
using Microsoft.Win32.TaskScheduler;
using Newtonsoft.Json;
using System.Diagnostics;
using YamlDotNet.RepresentationModel;

namespace NorbeVo.Update;

/// <summary>
/// Manages each user's log-shipping agent: its scheduled task, and the proxy, time zone and event
/// query written into that user's promtail_config.yaml.
/// </summary>
public class Promtail
{
    private ILogger _logger;
    private List<User> _users;
    private UpdateConfiguration? _config;
    private readonly EvdaVex _evdaVex;
    private readonly NetworkUtils? _networkUtils;

    private readonly string _appDataPath;
    private const string FileName = "\\promtailSettings.json";
    /// <summary>
    /// Used when the server sends no event query; it selects Security events with Level=-1, so the
    /// agent runs with a valid query.
    /// </summary>
    const string XpathEmptyQuery = "<QueryList>\r\n                                                            <Query Id=\"0\" Path=\"Security\">\r\n                            <Select Path=\"Security\">*[System[(Level=-1)]]</Select>\r\n                            </Query>\r\n                            </QueryList>";
    /// <summary>
    /// Static, so the last applied proxy is shared by every instance and lasts for the life of the
    /// process; it is only assigned in the branch where Ip is set.
    /// </summary>
    private static PelvatorProxy proxySettings { get; set; }
    public Promtail(ILogger logger, List<User> users, UpdateConfiguration config, NetworkUtils networkUtils)
    {
        _logger = logger;
        _users = users;
        _config = config;
        _evdaVex = new EvdaVex(logger);
        _networkUtils = networkUtils;
        _appDataPath = _config.AppDataPath;
    }

    /// <summary>
    /// Update / Run / Stop promtail configs
    /// </summary>
    /// <param name="agentParameters"></param>
    public void UpdatePromtailScheduledTasks(AgentParametersDto? agentParameters, bool userVersionMismatch = false)
    {
        try
        {
            if (agentParameters is null)
                return;

            // Nullable bool: null counts as "not disabled" in both checks below, because only an
            // explicit true stops log sending.
            var logDisable = agentParameters?.DisableLogSending;

            _logger.Info($"Log sending enabled: {!logDisable}");

            // On a version mismatch the agent is always stopped first, so it restarts on the new
            // files; the 5 s pause lets the kill and disable settle before re-registering.
            if (userVersionMismatch)
            {
                PromtailStopCall(_users);
                Thread.Sleep(5000);
                // True when logDisable is false or null, which matches the enabled check used
                // below.
                if (logDisable != true)
                {
                    RegisterPromtailtasks(_logger, _users, _config);
                }
                return;
            }

            if (logDisable == true)
            {
                PromtailStopCall(_users);
                return;
            }
           
            // Only users whose task is missing or disabled get registered; tasks already enabled
            // are left as they are.
            RegisterPromtailtasks(_logger, _users, _config);
        }
        catch (Exception e)
        {
            _logger.Error($"UpdatePromtailLogger : {e}");
        }
    }

    /// <summary>
    /// Update promtail config with values
    /// </summary>
    /// <param name="users"></param>
    /// <param name="pelvatorFolder"></param>
    public void UpdateEnvVarsInPromtailConf(List<User> users, string? pelvatorFolder)
    {
        try
        {
            foreach (var user in users)
            {
                // Only users with UnpackUserSpace exactly false are handled; null is treated like
                // true and skipped.
                if (user.UnpackUserSpace == false)
                    continue;

                Dictionary<string, string> dict = new Dictionary<string, string>();
                // pelvatorFolder is appended straight after AppDataPath, so it must start with a
                // backslash, e.g. "C:\Users\a\AppData" + "\Pelvator".
                var pathToConf = $"{user.AppDataPath}{pelvatorFolder}\\logger\\promtail_config.yaml";
                dict.Add("@User@", user.UserName);
                dict.Add("@AppData@", $"{user.AppDataPath}{pelvatorFolder}");
                Files.ReplaceInFile(filePath: pathToConf, dict);
                // Runs after the placeholder pass, so @ZoneIdIana@ is filled with the machine's
                // current time zone each time.
                ReplaceZoneId(pathToConf);
            }
        }
        catch (Exception e)
        {
            _logger.Error($"UpdateEnvVarsInPromtailConf : {e}");
        }
    }

    /// <summary>
    /// Update promtail config with custom proxy settings
    /// </summary>
    /// <param name="users"></param>
    /// <param name="pelvatorFolder"></param>
    public void SetPromtailProxy(List<User> users, string? pelvatorFolder)
    {
        var currentProxySettings = JsonUtils.GetJsonObject<PelvatorProxy>();

        // When no proxy IP is set, proxyVal becomes "", whatever the port, which clears proxy_url;
        // proxySettings is not updated in this branch.
        if (currentProxySettings.Ip == null && currentProxySettings != proxySettings)
        {
            foreach (var user in users)
            {
                var filePath = $"{user.AppDataPath}{pelvatorFolder}\\logger\\promtail_config.yaml";
                if (File.Exists(filePath))
                {
                    var proxyVal = "";
                    var proxyPort = currentProxySettings.Port;
                    if (proxyPort == 0 || currentProxySettings.Ip == null)
                    {
                        proxyVal = currentProxySettings.Ip ?? "";
                    }
                    else
                    {
                        proxyVal = $"{currentProxySettings.Ip}:{currentProxySettings.Port}";
                    }
                    if (ReplaceProxyInYaml(filePath, proxyVal))
                    {
                        PromtailStopCall(_users);
                    }
                }
            }
        }
        else if (currentProxySettings != proxySettings)
        {
            proxySettings = currentProxySettings;

            if (currentProxySettings.Ip != null)
            {
                foreach (var user in users)
                {
                    var filePath = $"{user.AppDataPath}{pelvatorFolder}\\logger\\promtail_config.yaml";
                    if (File.Exists(filePath))
                    {
                        var proxyVal = "";
                        var proxyPort = currentProxySettings.Port;
                        if (proxyPort == 0)
                        {
                            proxyVal = currentProxySettings.Ip ?? "";
                        }
                        else
                        {
                            proxyVal = $"{currentProxySettings.Ip}:{currentProxySettings.Port}";
                        }

                        if (!proxyVal.Contains("http"))
                        {
                            proxyVal = "http://" + proxyVal;


                        }

                        // A changed file stops the agent; it comes back on the next registration
                        // pass and rereads the config then.
                        if (ReplaceProxyInYaml(filePath, proxyVal))
                        {
                            PromtailStopCall(_users);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Writes proxy_url on every client entry whose text holds
    /// "url". Returns false if nothing changed or on error, and true after rewriting the file.
    /// </summary>
    private bool ReplaceProxyInYaml(string filePath, string proxyUrl)
    {
        try
        {
            var yaml = new YamlStream();
            using (var reader = System.IO.File.OpenText(filePath))
            {
                yaml.Load(reader);
                // Expects the root to be a mapping with a "clients" sequence; any other shape
                // throws and is logged.
                var clients = (YamlSequenceNode)((YamlMappingNode)yaml.Documents[0].RootNode).Children[new YamlScalarNode("clients")];
                foreach (YamlMappingNode item in clients)
                {
                    if(item.ToString().Contains("url"))
                    {
                        var proxyUrlNode = (YamlScalarNode)item.Children[new YamlScalarNode("proxy_url")];
                        // An equal value returns early, before the save, so the file and the agent
                        // are left alone.
                        if (proxyUrl.Equals(proxyUrlNode.Value)) 
                            return false;
                        
                        proxyUrlNode.Value = proxyUrl;
                    }
                }
            }

            // The reader is closed before CreateText truncates the same file.
            using (var writer = System.IO.File.CreateText(filePath))
            {
                yaml.Save(writer, false);
            }
        }
        catch (Exception e)
        {
            _logger.Error(e.Message ?? "");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Update promtail config with custom windows events
    /// </summary>
    /// <param name="users"></param>
    /// <param name="pelvatorFolder"></param>
    /// <param name="agentParameters"></param>
    public void UpdateWindowsEventsInPromtailConf(List<User> users, string? pelvatorFolder, AgentParametersDto? agentParameters)
    {
        if (agentParameters is null)
            return;

        if (agentParameters.DisableLogSending == true)
            return;

        foreach (var user in users)
        {
            try
            {
                var hashCode = string.Empty;
                PromtailSettings fetchedSettings = null;

                // Last applied settings are stored per user; their HashCode is sent to the server
                // so it can send no settings when nothing changed.
                var settingsPath = user.AppDataPath + _appDataPath + FileName;
                var modifyFilePath = $"{user.AppDataPath}{pelvatorFolder}\\logger\\promtail_config.yaml";

                if (System.IO.File.Exists(settingsPath))
                {
                    var oldSettings = JsonConvert.DeserializeObject<PromtailSettings>(System.IO.File.ReadAllText(settingsPath));
                    if (oldSettings != null)
                        hashCode = oldSettings.HashCode;
                }

                if (!string.IsNullOrEmpty(user.UserName))
                {
                    fetchedSettings = _networkUtils.FetchPromtailSettings(user.UserName, hashCode);
                }

                // null means no user name, or nothing new to apply for this user.
                if (fetchedSettings == null)
                    continue;

                if (fetchedSettings.XpathQuery == null || fetchedSettings.XpathQuery == string.Empty)
                {
                    fetchedSettings.XpathQuery = XpathEmptyQuery;
                 
                }

                // Settings are saved and the agent is stopped only after the YAML was really
                // changed, so a failed write is retried next time.
                if (!Files.ReplaceWindowsEventInYaml(modifyFilePath, fetchedSettings.XpathQuery))
                    continue;

                string newSettings = JsonConvert.SerializeObject(fetchedSettings);
                System.IO.File.WriteAllText(settingsPath, newSettings);
                PromtailStopCall(_users);
            }
            catch (Exception e)
            {
                _logger.Error($"UpdateEnvVarsInPromtailConf : {e}");
            }
        }
    }

    public void PromtailStopCall(List<User> users)
    {
        try
        {
            foreach (var taskUser in users)
            {
                try
                {
                    using (var ts = new TaskService())
                    {
                        var taskName = "PelvatorPromtail_" + taskUser.UserName;
                        var promtailTasks = ts.RootFolder.Tasks;


                        foreach (var item in promtailTasks)
                        {
                            // Matched by the whole name, so a user whose name extends this one
                            // keeps their task.
                            if (item.Name == taskName && item.Enabled)
                            {
                                // The task is ended and also disabled, so its repeating trigger
                                // will not restart the agent; registration later sees it as
                                // disabled and registers it again.
                                UpdateScheduledTask("/end /tn \"" + item.Name + "\""); //to STop TASK
                                UpdateScheduledTask("/change /tn \"" + item.Name + "\" /Disable");//to STop TASK

                                // Kills every process whose name holds "promtail", for all users,
                                // not only this task's.
                                KillProcesses("promtail");
                                // Gives the killed process time to release positions.yaml before
                                // it is checked.
                                Thread.Sleep(2000);
                                ValidatePositions(taskUser);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error("Stop promtail error: " + ex.Message);
                }
            }
        }
        catch (Exception e)
        {
            _logger.Error($"PromtailStopCall : {e}");
        }
    }

    private void ValidatePositions(User user)
    {
        var filePosition = user.AppDataPath + _appDataPath + $"\\logger\\positions.yaml";

        if (File.Exists(filePosition))
        {
            var content = File.ReadAllText(filePosition);
            if (content != null)
            {
                // A NUL character means the file was cut off mid-write; deleting it lets the agent
                // start without position data instead of failing to parse it.
                if (content.Contains(Convert.ToChar(0).ToString()))
                {
                    _logger.Error("Broken positions yaml detected. Delete!");
                    File.Delete(filePosition);
                }
            }
               
        }
    }

    public static void RegisterPromtailtasks(ILogger logger, List<User> users, UpdateConfiguration config)
    {
        foreach (var user in users)
        {
            if(!IsPromtailTaskEnabled(user))
            {
                logger.Debug("Register Promtail task for user " + user.UserNameWithDomain);
                UpdateBase.RegisterPromtailTask(logger, config.Period, user, config);
            }
            
        }
    }
    private static bool IsPromtailTaskEnabled(User user)
    {
        using (TaskService ts = new TaskService())
        {
            string taskName = "PelvatorPromtail_" + user.UserName;
            var promtailTask = ts.AllTasks.FirstOrDefault(task => task.Name == taskName);

            return promtailTask is not null && promtailTask.Enabled;
        }
    }

    private bool UpdateScheduledTask(string cmd)
    {
        try
        {
            using var proc = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "schtasks",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    Arguments = cmd
                }
            };
            proc.Start();
            proc.WaitForExit();
            return true;
        }
        catch (Exception e)
        {
            _logger.Error("Admin task state update error: " + e.Message);
            return false;
        }
    }

    private bool KillProcesses(string pattern)
    {
        Process[] processes = Process.GetProcesses()
             .Where(process => process.ProcessName.Contains(pattern))
             .ToArray();

        foreach (var process in processes)
        {
            _logger.Info($"Try to kill pelvator process instance {process.MainModule.FileName}  {process.Id}");
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }

        return true;
    }

    private void ReplaceZoneId(string promtailConf)
    {
        try
        {
            var zone = TimeZoneConverter.TZConvert.WindowsToIana(TimeZoneInfo.Local.Id, "001");
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("@ZoneIdIana@", zone);
            Files.ReplaceInFile(filePath: promtailConf, dict);
        }
        catch (Exception e)
        {
            _logger.Error($"ReplaceZoneId : {e}");
        }
        
    }
}

/// <summary>
/// Stored as JSON in promtailSettings.json; the query is kept under the key "path".
/// </summary>
public class PromtailSettings
{
    [JsonProperty("hashCode")]
    public string? HashCode { get; set; }
    [JsonProperty("path")]
    public string? XpathQuery { get; set; }
}
