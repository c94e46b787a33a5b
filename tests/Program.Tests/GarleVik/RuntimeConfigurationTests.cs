using GarleVik.Configuration;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.GarleVik;

public class RuntimeConfigurationTests
{
    // A component's folder inside a space: "../config.json" and "../configBackup.json" sit one
    // level up, the admin network file (admin root "" = working directory) beside it.
    private static string EnterComponentFolder()
    {
        var space = TestEnvironment.NewFolder();
        var component = Path.Combine(space, "supervisor");
        Directory.CreateDirectory(component);
        // Relative paths in the provider ("../config.json", network_config.json) resolve against
        // this directory.
        Directory.SetCurrentDirectory(component);
        File.WriteAllText("network_config.json", "{\"adminUrl\":\"http://admin\",\"serverUrl\":\"http://server\"}");
        return space;
    }

    private static RuntimeConfigurationProvider NewProvider() =>
        new("../config.json", "", new PelvatorMainLogger(), AppSpace.Admin);

    [Fact]
    public void MainFileWithGenericSectionIsUsed()
    {
        EnterComponentFolder();
        File.WriteAllText("../config.json", "{\"generic\":{\"logLevel\":\"DEBUG\"}}");

        var provider = NewProvider();

        // The admin and server URLs come from network_config.json in the working directory.
        Assert.Equal(AgentParametersDto_logLevel.DEBUG, provider.RuntimeConfiguration.GenericConfiguration.LogLevel);
        Assert.Equal("http://admin", provider.GetAdminUrl());
        Assert.Equal("http://server", provider.GetServerUrl());
    }

    /// <summary>
    /// Invalid JSON and a file without "generic" are both treated as unusable.
    /// </summary>
    [Theory]
    [InlineData("{\"generic\": {")]
    [InlineData("{\"update\":{}}")]
    public void BackupIsCopiedOverABrokenMainFileOrOneWithoutGenericSection(string mainFile)
    {
        var space = EnterComponentFolder();
        File.WriteAllText("../config.json", mainFile);
        File.WriteAllText("../configBackup.json", "{\"generic\":{\"workingMode\":\"TRACE\"}}");

        var provider = NewProvider();

        Assert.Equal(AgentParametersDto_workingMode.TRACE, provider.RuntimeConfiguration.GenericConfiguration.WorkingMode);
        // The backup is also copied over the main file on disk, not just loaded in memory.
        var main = ConfigurationParser.Parse<Config>(Path.Combine(space, "config.json"));
        Assert.Equal(AgentParametersDto_workingMode.TRACE, main.GenericConfiguration.WorkingMode);
    }

    [Fact]
    public void DefaultsAreWrittenWhenNeitherFileIsUsable()
    {
        // Neither config.json nor configBackup.json exists here.
        var space = EnterComponentFolder();

        var provider = NewProvider();

        Assert.NotNull(provider.RuntimeConfiguration.GenericConfiguration);
        // Defaults are written to both files: the main file with a generic section, the backup
        // with a metrics section.
        Assert.NotNull(JObject.Parse(File.ReadAllText(Path.Combine(space, "config.json")))["generic"]);
        Assert.NotNull(JObject.Parse(File.ReadAllText(Path.Combine(space, "configBackup.json")))["metrics"]);
    }

    [Fact]
    public void StoreAndReloadWritesTheFileAndItsBackup()
    {
        var space = EnterComponentFolder();
        File.WriteAllText("../config.json", "{\"generic\":{\"logLevel\":\"DEBUG\"}}");
        var provider = NewProvider();

        // Both files end up holding StopAgent = true.
        provider.StoreAndReload(new AgentParametersDto { LogLevel = AgentParametersDto_logLevel.WARN, StopAgent = true });

        Assert.Equal(AgentParametersDto_logLevel.WARN, provider.RuntimeConfiguration.GenericConfiguration.LogLevel);
        foreach (var file in new[] { "config.json", "configBackup.json" })
            Assert.True(ConfigurationParser.Parse<Config>(Path.Combine(space, file)).GenericConfiguration.StopAgent);
    }

    [Fact]
    public void BlankFileParsesToDefault()
    {
        var file = Path.Combine(TestEnvironment.NewFolder(), "blank.json");
        File.WriteAllText(file, "  \n");

        // A whitespace-only file parses to null.
        Assert.Null(ConfigurationParser.Parse<Config>(file));
    }
}
