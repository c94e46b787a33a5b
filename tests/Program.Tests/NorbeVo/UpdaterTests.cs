using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using GarleVik;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.Log;
using GarleVik.Models;
using GarleVik.Utils;
using Newtonsoft.Json.Linq;
using NorbeVo.Update;
using NorbeVo.Users;
using TalvaNor.Configuration;
using Xunit;

namespace Program.Tests.NorbeVoTests;

/// <summary>
/// The updater's run in an admin root of its own (working directory root/periodicals/updater), with
/// the admin server on a loopback listener.
/// </summary>
public class UpdaterTests
{
    private static readonly ILogger Logger = new PelvatorMainLogger();
    private readonly string _root;
    private readonly User _bob;

    /// <summary>
    /// The working directory is root/periodicals/updater, so the updater's relative config.json
    /// lands there.
    /// </summary>
    public UpdaterTests()
    {
        _root = TestEnvironment.NewFolder();
        Directory.CreateDirectory(Path.Combine(_root, "periodicals", "updater"));
        Directory.SetCurrentDirectory(Path.Combine(_root, "periodicals", "updater"));
        // The updater's cache folder, spelled as it spells it.
        Directory.CreateDirectory(PathUtil.GetVolumenDriveForUsersCatalog() + "\\Public\\PelvatorCache\\");
        // Drops the generic config cached in memory by an earlier test.
        ConfigurationProvider.memoryGenericConfig = null;
        _bob = NewUser("bob");
    }

    private static User NewUser(string name)
    {
        return new User { UserName = name, UserNameWithDomain = "PC\\" + name, AppDataPath = Path.Combine(TestEnvironment.NewFolder(), "AppData") };
    }

    private static string UserSpace(User user) => user.AppDataPath + "\\Roaming\\ZenveRa";

    private static Updater NewUpdater(string url, bool autoUpdateDisabled, params User[] users)
    {
        var config = new Config();
        config.GenericConfiguration.DisableAutoUpdate = autoUpdateDisabled;
        var list = users.ToList();
        // The same loopback URL serves all three server roles.
        return new Updater(config, url, url, url, Logger, list, "storage", new UsersMonitor(list));
    }

    private static (int, string) Parameters(ReceivedRequest request, bool unpackUserSpace = true)
    {
        // Every answer turns auto-update off; unpackUserSpace is the only part that varies.
        return (200, $"{{\"disableAutoUpdate\":true,\"enableExtension\":false,\"disableLogSending\":false,\"unpackUserSpace\":{unpackUserSpace.ToString().ToLower()}}}");
    }

    private void InstalledAndOfflineZip(params User[] users)
    {
        // An offline installer zip in the admin root, used when the server offers no installer.
        File.WriteAllText(Path.Combine(_root, "Pelvator_2025.1.5.zip"), "");
        foreach (var user in users)
            File.WriteAllText(UserSpace(user) + "\\version_installed.json", "{\"version\":\"99999999\"}");
    }

    [Fact]
    public void Parameters_are_fetched_per_user_cached_in_config_json_and_read_from_it_when_the_server_is_down()
    {
        var alice = NewUser("alice");
        string url;
        using (var server = new LoopbackServer(r => r.Path == "/api/agent/parameters/alice" ? Parameters(r, false)
                   : r.Path == "/api/agent/parameters/bob" ? Parameters(r) : (404, "")))
        {
            url = server.Url;
            // Alice's parameters say unpackUserSpace false; Bob's say true.
            Assert.False(NewUpdater(url, true, alice, _bob).PrepareUpdate());
            var request = server.Requests.First(r => r.Path == "/api/agent/parameters/alice");
            // The user-name header carries the bare name, not the domain form.
            Assert.Equal("alice", request.Headers["user-name"]);
            Assert.Equal(Environment.MachineName, request.Headers["host-name"]);
            Assert.Equal("{raw}.<API_TOKEN>", request.Headers["Authorization"]);
        }
        Assert.False(alice.UnpackUserSpace);
        // Parameters are cached in config.json, keyed by user name.
        var cached = JObject.Parse(File.ReadAllText("config.json"));
        Assert.False((bool)cached["alice"]["UnpackUserSpace"]);
        Assert.True((bool)cached["bob"]["UnpackUserSpace"]);

        // The server is gone by now. The cache is cleared, so Alice's value can only come from
        // config.json.
        ConfigurationProvider.memoryGenericConfig = null;
        var offlineAlice = NewUser("alice");
        NewUpdater(url, true, offlineAlice, NewUser("bob")).PrepareUpdate();
        Assert.False(offlineAlice.UnpackUserSpace);
    }

    [Fact]
    public void Users_get_the_server_installer_or_else_the_newest_offline_zip()
    {
        var carol = NewUser("carol");
        InstalledAndOfflineZip(_bob, carol);
        const string online = "{\"name\":\"Pelvator_2025.2.1.zip\",\"version\":\"202521\",\"downloadUrl\":\"http://127.0.0.1:1/Pelvator_2025.2.1.zip\"}";
        using var server = new LoopbackServer(r => r.Path.StartsWith("/api/agent/parameters/") ? Parameters(r)
            : r.Path == "/api/agent/installers/bob" ? (200, online) : (404, ""));

        // Bob gets an installer from the server; Carol gets 404 and falls back to the offline zip.
        NewUpdater(server.Url, false, _bob).PrepareUpdate();
        NewUpdater(server.Url, false, carol).PrepareUpdate();

        Assert.Equal("Pelvator_2025.2.1.zip", _bob.InstallerInfo.Name);
        Assert.Equal("Pelvator_2025.1.5.zip", carol.InstallerInfo.Name);
        // Carol was still asked for; the fallback follows the 404.
        Assert.Contains(server.Requests, r => r.Path == "/api/agent/installers/carol");
    }

    [Fact]
    public void The_update_run_writes_user_app_data_proxy_and_event_query_into_promtail_config()
    {
        InstalledAndOfflineZip(_bob);
        var conf = UserSpace(_bob) + "\\logger\\promtail_config.yaml";
        // @User@ and @AppData@ are replaced per user, proxy_url is filled from the proxy file, and
        // xpath_query gets the server's path.
        File.WriteAllText(conf, "clients:\n- url: http://loki\n  proxy_url: ''\nscrape_configs:\n- job_name: '{COMPUTERNAME}_windows'\n" +
                                "  windows_events:\n    xpath_query: old\n    labels:\n      user: '@User@'\n      path: '@AppData@\\logs'\n");
        JsonUtils.SimpleWrite(new PelvatorProxy("127.0.0.1", 3128));
        using var server = new LoopbackServer(r => r.Path.StartsWith("/api/agent/parameters/") ? Parameters(r)
            : r.Path == "/api/agent/promtail-settings/bob" ? (200, "{\"hashCode\":42,\"path\":\"<QueryList>new</QueryList>\"}") : (404, ""));
        // The proxy file is shared state, so it is removed even when the run throws.
        try
        {
            NewUpdater(server.Url, true, _bob).PrepareUpdate();
        }
        finally
        {
            JsonUtils.DeleteIfExist();
        }

        var text = File.ReadAllText(conf);
        Assert.Contains("user: 'bob'", text);
        Assert.Contains(UserSpace(_bob) + "\\logs", text);
        Assert.Contains("proxy_url: 'http://127.0.0.1:3128'", text);
        Assert.Contains("xpath_query: <QueryList>new</QueryList>", text);
        // The hashCode from the server is stored per user.
        Assert.Equal("42", (string)JObject.Parse(File.ReadAllText(UserSpace(_bob) + "\\promtailSettings.json"))["hashCode"]);

        NewUpdater(server.Url, true, _bob).PrepareUpdate();
        // The next run sends the stored hashCode back as a query parameter.
        Assert.Contains(server.Requests, r => r.Path == "/api/agent/promtail-settings/bob?hashCode=42");
    }

    [Fact]
    public void A_user_without_components_gets_the_server_installer_downloaded_checked_and_installed()
    {
        var content = TestEnvironment.NewFolder();
        // The admin_2025.2.1 entry belongs to the admin update: its recorder/x.exe must not reach
        // the user space.
        foreach (var file in new[] { "processor/pelvator-processor/META-INF/MANIFEST.MF", "recorder/ZenveRa.exe", "supervisor/BelsaVik.exe", "PelvatorOcr/PelvatorOcr.exe", "logger/promtail-windows-amd64-3.exe", "admin_2025.2.1/recorder/x.exe" })
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(content, file)));
            File.WriteAllText(Path.Combine(content, file), file);
        }
        var zip = Path.Combine(TestEnvironment.NewFolder(), "Pelvator_2025.2.1.zip");
        ZipFile.CreateFromDirectory(content, zip);
        var bytes = File.ReadAllBytes(zip);
        // Lowercase hex MD5, the form the updater compares against.
        var checksum = Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();
        using var download = new FileServer(bytes);
        var online = $"{{\"name\":\"Pelvator_2025.2.1.zip\",\"version\":\"202521\",\"downloadUrl\":\"{download.Url}/files/Pelvator_2025.2.1.zip\",\"checksum\":\"{checksum}\"}}";
        using var server = new LoopbackServer(r => r.Path.StartsWith("/api/agent/parameters/") ? Parameters(r)
            : r.Path == "/api/agent/installers/bob" ? (200, online) : (404, ""));

        NewUpdater(server.Url, false, _bob).PrepareUpdate();

        // The download is saved in the admin root and unpacked beside it, into a folder named
        // after the zip.
        Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(_root, "Pelvator_2025.2.1.zip")));
        Assert.True(File.Exists(Path.Combine(_root, "Pelvator_2025.2.1", "supervisor", "BelsaVik.exe")));
        Assert.True(File.Exists(Path.Combine(UserSpace(_bob), "recorder", "ZenveRa.exe")));
        Assert.False(File.Exists(Path.Combine(UserSpace(_bob), "recorder", "x.exe")));
        Assert.True(File.Exists(Path.Combine(UserSpace(_bob), "processor", "pelvator-processor", "META-INF", "MANIFEST.MF")));
        Assert.True(File.Exists(Path.Combine(UserSpace(_bob), "logger", "promtail-windows-amd64-3.exe")));
        // A user with no installed components is recorded as an InstallUser installation.
        Assert.Contains("\"installation-type\":\"InstallUser\"", File.ReadAllText(Path.Combine(_root, "installer_config.json")));
    }

    [Fact]
    public void Cleaning_removes_installer_folders_and_zips_of_other_versions_from_the_cache()
    {
        // The cleaner reads the current version from NorbeVo.exe in the working directory, so the
        // assembly is copied under that name.
        File.Copy(typeof(Updater).Assembly.Location, "NorbeVo.exe");
        var version = FileVersionInfo.GetVersionInfo(Path.GetFullPath("NorbeVo.exe")).ProductVersion;
        var cache = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache");
        foreach (var name in new[] { "Pelvator_" + version, "Pelvator_0.0.1" })
        {
            Directory.CreateDirectory(Path.Combine(cache, name));
            File.WriteAllText(Path.Combine(cache, name + ".zip"), "");
        }

        // Cache entries for the current version stay; folders and zips of any other version go.
        NewUpdater("http://127.0.0.1:1", true, _bob).cleanAgentWithOldVersions();

        Assert.True(Directory.Exists(Path.Combine(cache, "Pelvator_" + version)));
        Assert.True(File.Exists(Path.Combine(cache, $"Pelvator_{version}.zip")));
        Assert.False(Directory.Exists(Path.Combine(cache, "Pelvator_0.0.1")));
        Assert.False(File.Exists(Path.Combine(cache, "Pelvator_0.0.1.zip")));
    }

    [Fact]
    public void SelfUpdate_copies_the_new_admin_folder_and_rewrites_admin_config_with_every_section()
    {
        // SelfUpdate reads and rewrites admin_config.json in the working directory.
        Directory.SetCurrentDirectory(_root);
        File.WriteAllText("admin_config.json", "{\"generic\":{\"disableAutoUpdate\":true},\"update\":{\"period\":20}}");
        var newAdmin = Path.Combine(_root, "Pelvator_2025.2.1", "admin_2025.2.1");
        Directory.CreateDirectory(newAdmin);
        File.WriteAllText(Path.Combine(newAdmin, "new.txt"), "new");
        var cache = TestEnvironment.NewFolder() + "/";
        Directory.CreateDirectory(cache + "admin_2025.1.5");

        // The new admin_2025.2.1 folder is copied into the cache, and the older admin folder there
        // is removed.
        new SelfUpdate(Logger, "Pelvator_2025.2.1.zip", _root, cache).Update();

        Assert.True(File.Exists(cache + "admin_2025.2.1/new.txt"));
        Assert.False(Directory.Exists(cache + "admin_2025.1.5"));
        var config = JObject.Parse(File.ReadAllText("admin_config.json"));
        // Existing values are kept, under the key spelling the writer uses. Missing sections such
        // as metrics are added.
        Assert.True((bool)config["generic"]["DisableAutoUpdate"]);
        Assert.Equal(20, (int)config["update"]["period"]);
        Assert.NotNull(config["metrics"]);
    }

    [Fact]
    public void The_run_goes_on_for_users_the_server_gives_no_parameters()
    {
        var dave = NewUser("dave");
        InstalledAndOfflineZip(dave, _bob);
        using var server = new LoopbackServer(r => r.Path == "/api/agent/parameters/bob" ? Parameters(r) : (404, ""));

        // Dave gets 404 for his parameters, but Bob is still processed.
        NewUpdater(server.Url, true, dave, _bob).PrepareUpdate();

        Assert.True(_bob.UnpackUserSpace);
        Assert.Contains(server.Requests, r => r.Path.StartsWith("/api/agent/promtail-settings/bob"));

        // No user gets parameters: the first one stands for all, with auto-update off.
        var carol = NewUser("carol");
        InstalledAndOfflineZip(carol);
        NewUpdater(server.Url, true, carol).PrepareUpdate();
        // The offline zip is still chosen.
        Assert.Equal("Pelvator_2025.1.5.zip", carol.InstallerInfo?.Name);
    }

    [Fact]
    public void Admin_folders_are_told_by_their_own_name_not_by_the_installer_path()
    {
        // The parent folder's name contains "admin_", but the installer holds no admin_ folder of
        // its own.
        File.WriteAllText("admin_config.json", "{}");
        var parent = Path.Combine(TestEnvironment.NewFolder(), "admin_downloads");
        Directory.CreateDirectory(Path.Combine(parent, "Pelvator_2025.2.1", "recorder"));
        File.WriteAllText(Path.Combine(parent, "Pelvator_2025.2.1", "recorder", "ZenveRa.exe"), "new");
        var cache = TestEnvironment.NewFolder() + "/";
        Directory.CreateDirectory(cache + "admin_2025.1.5");
        var userSpace = TestEnvironment.NewFolder();

        new SelfUpdate(Logger, "Pelvator_2025.2.1.zip", parent, cache).Update();
        new ComponentUpdate(Logger, userSpace, "Pelvator_2025.2.1.zip", parent).Update();

        // No admin folder was found, so the old one stays and nothing is copied to the cache.
        Assert.True(Directory.Exists(cache + "admin_2025.1.5"));
        Assert.False(Directory.Exists(cache + "recorder"));
        // The component update still copies recorder into the user space.
        Assert.True(File.Exists(Path.Combine(userSpace, "recorder", "ZenveRa.exe")));
    }

    /// <summary>
    /// Serves the same bytes for every GET (LoopbackServer answers text only).
    /// </summary>
    private sealed class FileServer : IDisposable
    {
        private readonly HttpListener _listener = new();
        public string Url { get; }

        public FileServer(byte[] bytes)
        {
            // HttpListener needs a concrete port in its prefix, so a port the OS hands out is read
            // from a throwaway listener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    var context = await _listener.GetContextAsync();
                    // The same bytes are answered for every request, whatever its path.
                    await context.Response.OutputStream.WriteAsync(bytes);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => _listener.Close();
    }
}
