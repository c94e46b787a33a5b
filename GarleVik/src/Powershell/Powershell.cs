using GarleVik.Log;
using GarleVik.Process;

namespace GarleVik.Powershell
{
    public class Powershell
    {
        private readonly ILogger _logger;

        public Powershell(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Runs one command in a hidden PowerShell and waits for it; its output goes to the log.
        /// </summary>
        public void RunCommand(string command)
        {
            using var process = ProcessBuilder.BuildProcess("powershell",
                $"-NoLogo -NoProfile -NonInteractive -ExecutionPolicy Bypass -Command \"{command}\"", Environment.CurrentDirectory);
            process.Start();
            var output = process.StandardOutput.ReadToEnd();
            var error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            _logger.Debug($"Powershell [{command}] exit code {process.ExitCode} {output} {error}");
        }
    }
}
