using ElneNor.Configuration;
using Xunit;

namespace Program.Tests.ElneNor;

public class UtilityConfigurationTests
{
    [Fact]
    public void TheCommandLineGivesThePeriodAndRestoreMode()
    {
        // A numeric --period sets the execution period; the bare --restore flag switches restore
        // mode on.
        var configuration = UtilityConfiguration.Parse(new[] { "--period", "15", "--restore" });
        Assert.Equal(15, configuration!.GetExecutionPeriod());
        Assert.True(configuration.Restore());

        var defaults = UtilityConfiguration.Parse(Array.Empty<string>());
        Assert.Equal(0, defaults!.GetExecutionPeriod());
        Assert.False(defaults.Restore());

        // A non-numeric period makes Parse return null rather than a default.
        Assert.Null(UtilityConfiguration.Parse(new[] { "--period", "often" }));
    }
}
