using BelsaVik.PackagePelvator;
using Xunit;

namespace Program.Tests.BelsaVik;

public class ComponentBuilderTests
{
    [Fact]
    public void ProcessorRunsTheMainClassOnTheJarPathWithItsSettings()
    {
        var java = PelvatorComponentBuilder.BuildProcessorJava("FILES", "http://base", "http://server", "http://admin", "True", "False", "False", "2025-05-01T08:00:00Z");

        Assert.Equal("javaw.exe", java.Executable);
        // The @JAR_PATH@ placeholder stays unresolved in the arguments, and the settings follow in
        // the order they were passed.
        Assert.Equal(@"-cp pelvator-processor\BOOT-INF\classes;@JAR_PATH@ com.pelvator.ai.client.ZenveRa --storage=FILES --baseUrl=http://base --serverUrl=http://server --adminUrl=http://admin --offlineMode=True --deepTrace=False --clientAgentMode=False --lastLogon=2025-05-01T08:00:00Z",
            java.BuildProcessArgParameters());
    }

    [Fact]
    public void RecorderAndOcrLiveInTheirFolders()
    {
        var recorder = PelvatorComponentBuilder.BuildRecorder("DEBUG");
        var ocr = PelvatorComponentBuilder.BuildPelvatorOcr();

        // Workdirs end with a backslash. The OCR takes no arguments, so it gets an empty string.
        Assert.Equal((@"recorder\", "ZenveRa.exe", "--logLevel=DEBUG"), (recorder.Workdir, recorder.Executable, recorder.BuildProcessArgParameters()));
        Assert.Equal((@"PelvatorOcr\", "PelvatorOcr.exe", ""), (ocr.Workdir, ocr.Executable, ocr.BuildProcessArgParameters()));
    }
}
