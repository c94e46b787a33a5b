using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.KiotaModels.Models;
using TalvaNor.Configuration;
using TalvaNor.Database.Models;
using Xunit;

namespace Program.Tests.GarleVik;

public class TalvaNorConfigurationTests
{
    [Fact]
    public void CollectorSettingsAreKeptPerUserInConfigJson()
    {
        TestEnvironment.NewFolder(enter: true);
        // Clears the in-process cache so the next getter reads config.json from disk.
        ConfigurationProvider.memoryConfiguration = null;
        // A user with no stored entry gets the defaults, where metrics collection is off.
        Assert.False(ConfigurationProvider.ConfigurationGetter("anna").EnableMetricsCollection);
        // Saved under the user's name in config.json in the working directory.
        ConfigurationProvider.UpdateConfigurationHM("anna", ConfigurationHM.TransformFromAgentStatus(
            new AgentParametersDto { EnableMetricsCollection = true, HmMetricsAgentDataShippingIntervalSeconds = 60 }));

        // A new run reads the file; a user missing from it gets the defaults.
        ConfigurationProvider.memoryConfiguration = null;
        Assert.True(ConfigurationProvider.ConfigurationGetter("anna").EnableMetricsCollection);
        // The received HmMetricsAgentDataShippingIntervalSeconds becomes IntervalShipping.
        Assert.Equal(60, ConfigurationProvider.ConfigurationGetter("anna").IntervalShipping);
        Assert.False(ConfigurationProvider.ConfigurationGetter("bob").EnableMetricsCollection);
    }

    [Fact]
    public void ReceivedSettingsDifferInTheNetworkUsageFlagAndMatchTheDefaultLatencyInterval()
    {
        // TalvaNor stores the received settings only when they differ from the cached ones.
        var cached = ConfigurationHM.TransformFromAgentStatus(new AgentParametersDto { EnableHmNetworkUsage = false });
        // EnableHmNetworkUsage alone is enough to make the two settings unequal.
        Assert.False(ConfigurationHM.TransformFromAgentStatus(new AgentParametersDto { EnableHmNetworkUsage = true }).Equals(cached));

        var tenMinutes = ConfigurationHM.TransformFromAgentStatus(new AgentParametersDto { NetworkLatencyTestToolsIntervalMin = 10 });
        // A received 10 equals the default, so this field by itself would not make the settings
        // differ.
        Assert.Equal(tenMinutes.NetworkLatencyTestToolsIntervalMin, ConfigurationHM.Default().NetworkLatencyTestToolsIntervalMin);
    }

    [Fact]
    public void IgnoreAddsIdleWithoutChangingTheConfiguredList()
    {
        var config = new Config();
        config.MetricsConfiguration.Ignore.Add("System");
        // The runtime view adds "Idle" to the configured ignore list.
        var runtime = new MetricsRuntimeConfiguration(config, new Network());

        // Each read of Ignore returns a fresh list, so adding to it changes neither the runtime
        // view nor config.
        runtime.Ignore.Add("x");

        Assert.Equal(new[] { "System", "Idle" }, runtime.Ignore);
        Assert.Equal(new[] { "System" }, config.MetricsConfiguration.Ignore);
    }
}
