using System.Reflection;
using System.Security.Principal;
using System.Text.Json.Nodes;
using ElneNor.Communication;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Utils;
using Microsoft.Win32;

namespace ElneNor.Extensions;

/// <summary>
/// Finds the agent's browser extension in the users' Chrome, Edge and Firefox profiles and logs
/// the browsers' extension policies.
/// </summary>
public class ExtensionVersionProvider
{
    private const string ChromeExtensionId = "mfjhecbpfpgaamljbngeepkpalfddabc";
    private const string ChromeExtensionGpoOfflineId = "fifdpgingncolpddcbbopecgbclcggbp";
    private const string EdgeExtensionId = "manadnkdekhhfjhdkgmhnpeknbanccgn";
    private const string EdgeExtensionGpoOfflineId = "nnpemnmfnmjjpcgijeokhodabcfjoank";
    private const string FirefoxExtensionId = "pelvator@pelvator.ai";
    private static readonly string[] ChromiumPolicyKeys = { @"Software\Policies\Google\Chrome", @"Software\Policies\Microsoft\Edge" };
    private static readonly string[] ExtensionPolicyLists = { "ExtensionInstallForcelist", "ExtensionInstallAllowlist", "ExtensionInstallBlocklist" };

    private readonly StatusReporter _reporter;
    private readonly ILogger _logger;

    public ExtensionVersionProvider(StatusReporter reporter, ILogger logger)
    {
        _reporter = reporter;
        _logger = logger;
    }

    /// <summary>
    /// Posts one status per user, with every version of the extension found in that user's profiles.
    /// </summary>
    public void SendStatus(List<string> users, List<string> usersAndDomain)
    {
        foreach (var user in users)
        {
            try
            {
                var appData = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), user, "AppData");
                var extensions = new List<AgentExtensionRequest>();
                AddChromium(extensions, "chrome", Path.Combine(appData, "Local", "Google", "Chrome", "User Data"), ChromeExtensionId, ChromeExtensionGpoOfflineId);
                AddChromium(extensions, "edge", Path.Combine(appData, "Local", "Microsoft", "Edge", "User Data"), EdgeExtensionId, EdgeExtensionGpoOfflineId);
                AddFirefox(extensions, Path.Combine(appData, "Roaming", "Mozilla", "Firefox", "Profiles"));
                var status = new AgentStatusRequest
                {
                    AgentVersion = GetAgentVersion(),
                    Extensions = extensions,
                    UserName = usersAndDomain.FirstOrDefault(u => u.EndsWith("\\" + user, StringComparison.OrdinalIgnoreCase)) ?? user
                };
                var sent = _reporter.Send(status, _logger);
                _logger.Info($"Extension status [user={user}, extensions={string.Join(", ", extensions.Select(e => e.Browser + " " + e.Version))}, sent={sent}]");
            }
            catch (Exception e)
            {
                _logger.Error($"SendStatus {user}: {e.Message}");
            }
        }
    }

    /// <summary>
    /// Logs the Chrome and Edge extension policies of the machine and of each user, then the
    /// Firefox ones.
    /// </summary>
    public void GetGPOReport(List<string> users, List<string> usersAndDomain)
    {
        foreach (var policyKey in ChromiumPolicyKeys)
        {
            LogPolicies(Registry.LocalMachine, policyKey);
            foreach (var user in usersAndDomain)
            {
                try
                {
                    var sid = new NTAccount(user).Translate(typeof(SecurityIdentifier)).Value;
                    LogPolicies(Registry.Users, sid + "\\" + policyKey);
                }
                catch (Exception e)
                {
                    _logger.Error($"GetGPOReport {user}: {e.Message}");
                }
            }
        }

        new FirefoxGPOCheck(_logger).CheckGpoForFirefoxExtensions(users, usersAndDomain);
    }

    private void LogPolicies(RegistryKey hive, string path)
    {
        try
        {
            using var key = hive.OpenSubKey(path);
            if (key == null)
            {
                _logger.Debug($"No policies at {hive.Name}\\{path}");
                return;
            }

            _logger.Debug($"{hive.Name}\\{path} ExtensionSettings: {key.GetValue("ExtensionSettings")}");
            foreach (var list in ExtensionPolicyLists)
            {
                using var listKey = key.OpenSubKey(list);
                foreach (var name in listKey?.GetValueNames() ?? Array.Empty<string>())
                    _logger.Debug($"{hive.Name}\\{path}\\{list} {name}: {listKey.GetValue(name)}");
            }
        }
        catch (Exception e)
        {
            _logger.Error($"Error reading {path}: {e.Message}");
        }
    }

    /// <summary>
    /// Chromium keeps each installed version in [profile]\Extensions\[id]\[version]_[n]; the
    /// extension has a store id and a GPO offline id.
    /// </summary>
    private static void AddChromium(List<AgentExtensionRequest> extensions, string browser, string userData, params string[] extensionIds)
    {
        if (!Directory.Exists(userData)) return;
        foreach (var profile in Directory.GetDirectories(userData))
        foreach (var extensionId in extensionIds)
        {
            var folder = Path.Combine(profile, "Extensions", extensionId);
            if (!Directory.Exists(folder)) continue;
            foreach (var versionFolder in Directory.GetDirectories(folder))
            {
                var name = Path.GetFileName(versionFolder);
                var version = name.Contains('_') ? name.Remove(name.LastIndexOf('_')) : name;
                extensions.Add(new AgentExtensionRequest { Browser = browser, ExtensionId = extensionId, Version = version });
            }
        }
    }

    /// <summary>
    /// Firefox lists each profile's add-ons with their versions in [profile]\extensions.json.
    /// </summary>
    private static void AddFirefox(List<AgentExtensionRequest> extensions, string profiles)
    {
        if (!Directory.Exists(profiles)) return;
        foreach (var profile in Directory.GetDirectories(profiles))
        {
            var file = Path.Combine(profile, "extensions.json");
            if (!File.Exists(file)) continue;
            foreach (var addon in JsonNode.Parse(File.ReadAllText(file))?["addons"]?.AsArray() ?? new JsonArray())
            {
                if ((string?)addon?["id"] == FirefoxExtensionId)
                    extensions.Add(new AgentExtensionRequest { Browser = "firefox", ExtensionId = FirefoxExtensionId, Version = (string?)addon["version"] });
            }
        }
    }

    private static string GetAgentVersion()
    {
        var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        return version.Remove(version.LastIndexOf('.'));
    }
}
