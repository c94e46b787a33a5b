using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using Xunit;

namespace Program.Tests.GarleVik;

public class LoggerTests
{
    [Fact]
    public void WritesItsLineFormatAndHonoursTheLevel()
    {
        var dir = TestEnvironment.NewFolder();
        // The name given here may not be the file's final name, so the file is found by listing
        // the folder below.
        PelvatorMainLogger.ConfigureLogger(Path.Combine(dir, "agent.log"));
        var logger = new PelvatorMainLogger();

        logger.Debug("first");
        // WARN hides Info. Setting null afterwards leaves Info hidden too, so only two lines are
        // written.
        PelvatorMainLogger.SetLogLevel(AgentParametersDto_logLevel.WARN);
        logger.Info("hidden");
        logger.Error("second");
        PelvatorMainLogger.SetLogLevel(null);
        logger.Info("hidden too");
        // Flushes buffered lines before the file is read.
        Serilog.Log.CloseAndFlush();

        var lines = File.ReadAllLines(Directory.GetFiles(dir).Single());
        Assert.Equal(2, lines.Length);
        // Line format: [timestamp to ms] [Thread-n] [LEVEL] <"file":"member":line> message.
        Assert.Matches(@"^\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}\] \[Thread-\d+\] \[DEBUG\] <""LoggerTests\.cs"":""WritesItsLineFormatAndHonoursTheLevel"":\d+> first$", lines[0]);
        Assert.Contains("[ERROR]", lines[1]);
        Assert.EndsWith("> second", lines[1]);
    }
}
