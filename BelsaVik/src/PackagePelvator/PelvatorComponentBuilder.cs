using GarleVik.Configuration.RuntimeConfiguration;

namespace BelsaVik.PackagePelvator;

/// <summary>
/// The components of the user space the updater lays down (supervisor, processor, recorder,
/// PelvatorOcr). Recorder and OCR folders are relative to the user space root; the processor runs
/// on the javaw of its bundled runtime with processor as its working directory.
/// </summary>
public static class PelvatorComponentBuilder
{
    private const string ArgPattern = "--{0}={1}";
    private const string JavaMainClass = "com.pelvator.ai.client.ZenveRa";

    private static string UserSpaceRoot =>
        Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..")) + Path.DirectorySeparatorChar;

    public static PelvatorComponentArg BuildProcessorJava(string storage, string baseUrl, string serverUrl, string adminUrl, string offlineMode, string deepTrace, string clientAgentMode, string lastLogon)
    {
        return new PelvatorComponentArg
        {
            Path = UserSpaceRoot + @"processor\jre\bin\",
            Executable = "javaw.exe",
            Workdir = UserSpaceRoot + "processor",
            ParamConstructPattern = ArgPattern,
            // @JAR_PATH@ becomes the quoted list of the lib jars when the processor starts.
            ConstParameters = new List<string> { "-cp", @"pelvator-processor\BOOT-INF\classes;@JAR_PATH@", JavaMainClass },
            StaticParameters = Parameters(
                ("storage", storage), ("baseUrl", baseUrl), ("serverUrl", serverUrl), ("adminUrl", adminUrl),
                ("offlineMode", offlineMode), ("deepTrace", deepTrace), ("clientAgentMode", clientAgentMode), ("lastLogon", lastLogon)),
        };
    }

    public static PelvatorComponentArg BuildRecorder(string logLevel)
    {
        return LowLevel(@"recorder\", "ZenveRa.exe", new List<string>(), Parameters(("logLevel", logLevel)));
    }

    public static PelvatorComponentArg BuildRecorderAdmin(string logLevel)
    {
        return LowLevel(@"recorder\", "ZenveRa.exe", new List<string> { "--admin" }, Parameters(("logLevel", logLevel)));
    }

    public static PelvatorComponentArg BuildPelvatorOcr()
    {
        return LowLevel(@"PelvatorOcr\", "PelvatorOcr.exe", new List<string>(), new List<Parameter>());
    }

    private static PelvatorComponentArg LowLevel(string workdir, string executable, List<string> constParameters, List<Parameter> staticParameters)
    {
        return new PelvatorComponentArg
        {
            Workdir = workdir,
            Executable = executable,
            ParamConstructPattern = ArgPattern,
            ConstParameters = constParameters,
            StaticParameters = staticParameters,
        };
    }

    private static List<Parameter> Parameters(params (string Key, string Value)[] items)
    {
        return items.Select(item => new Parameter { Key = item.Key, Value = item.Value }).ToList();
    }
}
