/*
 * Runs the PowerShell script bin/NorbeVo.ps1 from the parent of the root path, either to back up
 * or to update. PrepareBackup waits up to ten seconds for the Backup function to finish. Update
 * starts the Update function with the quoted installer name and returns without waiting. Each new
 * instance replaces the static one returned by Instance, so Instance throws until the first object
 * is built.
 */
using System;
using System.IO;
using GarleVik.FileSystem;
using GarleVik.Log;
using GarleVik.Process;
using NorbeVo.Configuration.Installer;
using Process = System.Diagnostics.Process;

namespace NorbeVo.Installer
{
    public class PowerShellUpdater
    {
        private static PowerShellUpdater _shellUpdater;

        private const string ShellScriptPath = "bin/NorbeVo.ps1";
        private const string ShellExecutable = "powershell";

        private const int SilentInstallationLatencyMs = 30000;
        private const int PrepareBackupLatencyMs = 10000;

        private readonly string _installerName;

        private readonly SilentInstallConfiguration _configuration;
        private readonly ILogger _logger;

        public PowerShellUpdater(
            string installerName,
            SilentInstallConfiguration configuration,
            ILogger logger)
        {
            _installerName = installerName;
            _configuration = configuration;
            _logger = logger;
            // The latest constructor call wins: the static reference is overwritten with no check
            // or locking.
            _shellUpdater = this;
        }

        public static PowerShellUpdater Instance
        {
            get
            {
                if (_shellUpdater == null)
                {
                    throw new InvalidOperationException("Object not created yet");
                }

                return _shellUpdater;
            }
        }

        public bool PrepareBackup()
        {
            var args = BuildBackupCommand();
            // The script path is relative, so this working directory decides which script file
            // runs.
            var wd = Directory.GetParent(Paths.GetRootPath()).ToString();

            // Disposing the Process at the end of the method releases its handle but does not stop
            // the started PowerShell.
            using var process = ProcessBuilder.BuildProcess(ShellExecutable, args, wd);

            try
            {
                _logger.Debug(
                    "Prepare backup "
                    + $"[Executable = {process.StartInfo.FileName},"
                    + $"Args = {process.StartInfo.Arguments}, "
                    + $"WorkDir = {process.StartInfo.WorkingDirectory}]");

                process.Start();

                // WaitForExit returns true only if the script exits within 10000 ms. The script's
                // exit code is not read, so the logged value is this boolean.
                var outcome = process.WaitForExit(PrepareBackupLatencyMs);

                _logger.Debug($"Prepare backup return code {outcome}");

                return outcome;
            }
            catch (Exception ex)
            {
                _logger.Error("Prepare backup script execution error: " + ex.Message);
            }

            return false;
        }

        public bool Update()
        {
            var args = BuildUpdateCommand();
            var wd = Directory.GetParent(Paths.GetRootPath()).ToString();

            using var process = ProcessBuilder.BuildProcess(ShellExecutable, args, wd);

            try
            {
                _logger.Info(
                    "Update"
                    + $"[Executable = {process.StartInfo.FileName}," +
                        $"Args = {process.StartInfo.Arguments}, " +
                        $"WorkDir = {process.StartInfo.WorkingDirectory}]");

                process.Start();

                // True means the script is still running just after it started. If it has already
                // exited, even successfully, Update reports false.
                return !process.HasExited;
            }
            catch (Exception ex)
            {
                _logger.Error("Update script execution error: " + ex.Message);
            }

            return false;
        }

        private string BuildBackupCommand()
        {
            // The command dot-sources the script inside a script block and then calls its Backup
            // function. The flags skip the profile, the banner and prompts, and bypass the
            // execution policy for this run.
            return $" -ExecutionPolicy Bypass " +
                           $"-NoLogo " +
                           $"-NoProfile " +
                           $"-NonInteractive " +
                           $"-command \"& {{ . {ShellScriptPath}; Backup }}\"";
        }

        private string BuildUpdateCommand()
        {
            return $" -ExecutionPolicy Bypass " +
                        $"-NoLogo " +
                        $"-NoProfile " +
                        $"-NonInteractive  " +
                        $"-command \"& {{ . {ShellScriptPath}; Update {QuotePowerShellArgument(_installerName)} }}\"";
        }

        /// <summary>
        /// Wraps the value in single quotes so PowerShell takes it literally. Inner single quotes
        /// are doubled, and double quotes, which would end the -command string, are removed. For
        /// example, a'b becomes 'a''b', and null becomes ''.
        /// </summary>
        private static string QuotePowerShellArgument(string value)
        {
            return "'" + (value ?? string.Empty).Replace("\"", string.Empty).Replace("'", "''") + "'";
        }
    }
}
