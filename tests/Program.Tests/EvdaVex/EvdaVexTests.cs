using System.Diagnostics;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Tool = EvdaVex.EvdaVex;

namespace Program.Tests.EvdaVexTests;

public class EvdaVexTests
{
    private static readonly string Cache = Path.Combine(TestEnvironment.UsersFolder, "Public", "PelvatorCache");
    private static readonly string AgentEnabled = Path.Combine(Cache, "AgentEnabled.json");

    /// <summary>
    /// Main keeps its parsed flags in the static shellArgs. Without this reset, one test's flags
    /// would carry into the next Main call.
    /// </summary>
    public EvdaVexTests()
    {
        // Each run starts as a new process would: no parsed flags, exit code 0.
        typeof(Tool).GetField("shellArgs", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, null);
        Environment.ExitCode = 0;
        Directory.CreateDirectory(Cache);
    }

    private static string UserSpace(string user)
    {
        // The backslashes match how the tool builds this path. On a non-Windows run they are part
        // of the folder name, not separators.
        var dir = Path.Combine(TestEnvironment.UsersFolder, user, "AppData") + "\\Roaming\\ZenveRa";
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public async Task WriteLoginWritesTheTimestampTheSupervisorReads()
    {
        Assert.Equal(0, await Tool.Main(["--write-login"]));

        // The file name carries the current account name, and the content is a JSON date.
        var login = JsonConvert.DeserializeObject<DateTime>(File.ReadAllText(Path.Combine(Cache, $"lastLogin_{Environment.UserName}.json")));
        // Generous bound: the stamp only has to come from this run, not match the clock exactly.
        Assert.True(DateTime.UtcNow - login.ToUniversalTime() < TimeSpan.FromMinutes(1));
        Assert.Equal(0, Environment.ExitCode);
    }

    [Fact]
    public async Task AgentDisabledAndForceStartWriteTheAgentState()
    {
        await Tool.Main(["--pelvator-agent-disabled"]);
        Assert.False(JsonConvert.DeserializeObject<bool>(File.ReadAllText(AgentEnabled)));

        await Tool.Main(["--pelvator-force-start"]);
        Assert.True(JsonConvert.DeserializeObject<bool>(File.ReadAllText(AgentEnabled)));
    }

    [Fact]
    public async Task UpdateUserSpaceCopiesTheAdminUrls()
    {
        var workDir = TestEnvironment.NewFolder();
        File.WriteAllText(Path.Combine(workDir, "network_config.json"),
            """{"baseUrl":"http://127.0.0.1:1/base","serverUrl":"http://127.0.0.1:1/server","adminUrl":"http://127.0.0.1:1/admin"}""");
        var userConfig = Path.Combine(UserSpace("urluser"), "network_config.json");
        // The existing "storage" key must survive; only the URL keys are taken from the admin
        // file.
        File.WriteAllText(userConfig, """{"baseUrl":"http://old","storage":"DB"}""");

        await Tool.Main(["--update-userspace", "--work-dir", workDir]);

        var network = JObject.Parse(File.ReadAllText(userConfig));
        Assert.Equal("http://127.0.0.1:1/base", (string)network["baseUrl"]);
        Assert.Equal("http://127.0.0.1:1/server", (string)network["serverUrl"]);
        Assert.Equal("http://127.0.0.1:1/admin", (string)network["adminUrl"]);
        Assert.Equal("DB", (string)network["storage"]);
        Assert.Equal(0, Environment.ExitCode);
    }

    [Fact]
    public async Task ForceResetStartsTheAgentAfterATaskError()
    {
        var workDir = TestEnvironment.NewFolder();
        File.WriteAllText(Path.Combine(workDir, "network_config.json"), """{"baseUrl":"http://127.0.0.1:1/base"}""");
        // Removed first, so the assertion below can pass only if this run writes the file.
        File.Delete(AgentEnabled);

        // The Task Scheduler step fails here; the start step still runs.
        await Tool.Main(["--force-reset", "--work-dir", workDir]);

        Assert.True(JsonConvert.DeserializeObject<bool>(File.ReadAllText(AgentEnabled)));
    }

    [Fact]
    public async Task UpdaterStopsEndUserThenAdminComponentsAndLeaveTheTasks()
    {
        // Stand-in processes under the components' names: copies of sleep.
        var dir = TestEnvironment.NewFolder();
        // The tool finds processes by name, and the name comes from the copied file's name.
        Process Start(string name)
        {
            File.Copy("/bin/sleep", Path.Combine(dir, name));
            File.SetUnixFileMode(Path.Combine(dir, name), UnixFileMode.UserRead | UnixFileMode.UserExecute);
            return Process.Start(Path.Combine(dir, name), "60");
        }
        using var supervisor = Start("BelsaVik");
        using var metrics = Start("TalvaNor");

        await Tool.Main(["--updater-stop-user"]);
        Assert.True(supervisor.HasExited);
        // --updater-stop-user stops BelsaVik only; TalvaNor keeps running until --updater-stop.
        Assert.False(metrics.HasExited);
        // No task step (Windows-only here) is taken for the updater, so nothing failed.
        Assert.Equal(0, Environment.ExitCode);

        // Reset between the two Main calls for the same reason as in the constructor.
        typeof(Tool).GetField("shellArgs", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, null);
        await Tool.Main(["--updater-stop"]);
        Assert.True(metrics.HasExited);
        Assert.Equal(0, Environment.ExitCode);
    }

    [Fact]
    public async Task ProxyIsWrittenWithSystemProxyAndDeletedWithout()
    {
        // Spelled with backslashes as the tool builds it.
        var file = Path.Combine(TestEnvironment.UsersFolder, "Public\\PelvatorCache\\Network\\Network.json");
        // The system proxy comes from http_proxy here, which a process reads once: the run with a
        // proxy gets its own process.
        using (var process = Run("dotnet", $"\"{typeof(Tool).Assembly.Location}\" --proxy", "http://127.0.0.1:3128"))
            await process.WaitForExitAsync();
        var proxy = JObject.Parse(File.ReadAllText(file));
        Assert.Equal("127.0.0.1", (string)proxy["Ip"]);
        Assert.Equal(3128, (int)proxy["Port"]);

        // In this process http_proxy is unset, so the run finds no proxy and removes the file
        // written above.
        Assert.Equal(0, await Tool.Main(["--proxy"]));
        Assert.False(File.Exists(file));
    }

    private static Process Run(string file, string args, string httpProxy = null)
    {
        return Process.Start(new ProcessStartInfo(file, args)
        {
            Environment = { ["PUBLIC"] = Path.Combine(TestEnvironment.UsersFolder, "Public"), ["http_proxy"] = httpProxy, ["DOTNET_CLI_HOME"] = Path.GetTempPath() }
        })!;
    }

    [Fact]
    public async Task UacCheckerAnswers9069WhenNotElevated()
    {
        if (!Environment.IsPrivilegedProcess)
        {
            Assert.Equal(9069, await Tool.Main(["--uac-checker"]));
            return;
        }
        // The tests run as root here: the tool runs as nobody, where the process exit code keeps
        // the low byte of 9069.
        using var process = Run("setpriv", $"--reuid=65534 --regid=65534 --clear-groups dotnet \"{typeof(Tool).Assembly.Location}\" --uac-checker");
        await process.WaitForExitAsync();
        // A Unix exit status keeps 8 bits: 9069 = 0x236D, so the child reports 0x6D = 109.
        Assert.Equal(9069 & 0xFF, process.ExitCode);
    }

    [Fact]
    public async Task ParseErrorRunsNoCommand()
    {
        File.WriteAllText(AgentEnabled, "true");

        // An unknown flag fails parsing; Main still returns 0 and runs none of the flags, so
        // AgentEnabled stays true.
        Assert.Equal(0, await Tool.Main(["--pelvator-agent-disabled", "--no-such-flag"]));

        Assert.True(JsonConvert.DeserializeObject<bool>(File.ReadAllText(AgentEnabled)));
        Assert.Equal(0, Environment.ExitCode);
    }
}
