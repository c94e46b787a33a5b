using GarleVik.FileSystem;
using GarleVik.Log;
using Xunit;

namespace Program.Tests.GarleVikTests;

public class FilesTests
{
    [Fact]
    public void LeaveLastInstallerFiles_keeps_the_newest_installers_and_other_files()
    {
        var dir = TestEnvironment.NewFolder();
        // Three installers written 50 ms apart, so their write times give a strict
        // newest-to-oldest order.
        foreach (var name in new[] { "Pelvator_1.zip", "Pelvator_2.zip", "Pelvator_3.zip" })
        {
            File.WriteAllText(Path.Combine(dir, name), name);
            Thread.Sleep(50);
        }
        File.WriteAllText(Path.Combine(dir, "other.zip"), "");

        // Keeps 2: only Pelvator_1.zip, the oldest installer, goes. other.zip shares the extension
        // but does not count toward the limit.
        Files.LeaveLastInstallerFiles(dir, 2, new PelvatorMainLogger(), ".zip");

        Assert.Equal(new[] { "other.zip", "Pelvator_2.zip", "Pelvator_3.zip" }, Directory.GetFiles(dir).Select(Path.GetFileName).Order());
    }

    [Fact]
    public void Checksum_is_the_md5_hex_of_the_file_named_by_the_url()
    {
        // The trailing "/" matters because the folder is joined to a file name by plain
        // concatenation here.
        var dir = TestEnvironment.NewFolder() + "/";
        File.WriteAllText(dir + "Pelvator_1.zip", "abc");

        // MD5 of "abc", given as lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Files.CalculateChecksum(dir + "Pelvator_1.zip"));
        // The file name is taken from the URL's last segment and looked up in dir.
        Assert.True(Files.IsChecksumEqual(dir, "http://127.0.0.1/files/Pelvator_1.zip", "900150983cd24fb0d6963f7d28e17f72", out _));
        Assert.False(Files.IsChecksumEqual(dir, "http://127.0.0.1/files/Pelvator_1.zip", "00", out _));
        // A missing file gives false plus a non-empty error, not an exception.
        Assert.False(Files.IsChecksumEqual(dir, "http://127.0.0.1/files/missing.zip", "00", out var error));
        Assert.NotEmpty(error);
    }

    [Fact]
    public void ReplaceWindowsEventInYaml_sets_the_query_of_the_windows_job_and_reports_no_change()
    {
        var file = Path.Combine(TestEnvironment.NewFolder(), "promtail_config.yaml");
        File.WriteAllText(file, "scrape_configs:\n- job_name: files\n  static_configs: []\n- job_name: '{COMPUTERNAME}_windows'\n  windows_events:\n    xpath_query: old\n");

        Assert.True(Files.ReplaceWindowsEventInYaml(file, "*[System[(Level=2)]]"));
        // The second call finds the query already set and reports no change.
        Assert.False(Files.ReplaceWindowsEventInYaml(file, "*[System[(Level=2)]]"));
        Assert.Contains("xpath_query: '*[System[(Level=2)]]'", File.ReadAllText(file));
    }
}
