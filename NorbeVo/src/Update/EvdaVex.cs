using GarleVik.FileSystem;
using GarleVik.Log;
using GarleVik.Process;

namespace NorbeVo.Update;

/// <summary>
/// Runs the management tool {admin root}\EvdaVex\EvdaVex.exe with the given flags and waits for it.
/// </summary>
public class EvdaVex
{
    private readonly ILogger _logger;

    public EvdaVex(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// The tool's exit code, or -1 when it could not be run.
    /// </summary>
    public int Execute(string args)
    {
        var exe = Path.Combine(AdminRootPathProvider.RootPath, "EvdaVex", "EvdaVex.exe");
        try
        {
            using var process = ProcessBuilder.BuildProcess(exe, args, Path.GetDirectoryName(Path.GetFullPath(exe)));
            _logger.Info($"Run {exe} {args}");
            process.Start();
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            _logger.Info($"EvdaVex {args} exit code {process.ExitCode}");
            return process.ExitCode;
        }
        catch (Exception e)
        {
            _logger.Error($"Cannot run {exe} {args}: {e.Message}");
            return -1;
        }
    }
}
