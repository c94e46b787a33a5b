using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.KiotaModels.Models;
using TalvaNor.Configuration;
using Xunit;

namespace Program.Tests.GarleVik;

public class TalvaNorConfigurationTests
{
    [Fact]
    public void ParametersAreKeptPerUserInConfigJson()
    {
        TestEnvironment.NewFolder(enter: true);
        ConfigurationProvider.memoryGenericConfig = null;
        ConfigurationProvider.UpdateConfiguration("anna", new AgentParametersDto { EnableMetricsCollection = true, DisableAutoUpdate = false });

        // A new process reads the offline copy; a user missing from it gets the defaults.
        ConfigurationProvider.memoryGenericConfig = null;
        Assert.True(ConfigurationProvider.GetConfig("anna").EnableMetricsCollection);
        Assert.False(ConfigurationProvider.GetConfig("anna").DisableAutoUpdate);
        Assert.True(ConfigurationProvider.GetConfig("bob").DisableAutoUpdate);
    }

    [Fact]
    public void IgnoreAddsIdleWithoutChangingTheConfiguredList()
    {
        var config = new Config();
        config.MetricsConfiguration.Ignore.Add("System");
        var runtime = new MetricsRuntimeConfiguration(config, new Network());

        runtime.Ignore.Add("x");

        Assert.Equal(new[] { "System", "Idle" }, runtime.Ignore);
        Assert.Equal(new[] { "System" }, config.MetricsConfiguration.Ignore);
    }
}
