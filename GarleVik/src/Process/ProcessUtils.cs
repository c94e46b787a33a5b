using System.Management;

namespace GarleVik.Process
{
    public static class ProcessUtils
    {
        /// <summary>
        /// The process's command line from WMI Win32_Process; null when it cannot be read.
        /// </summary>
        public static string? GetCommandLine(System.Diagnostics.Process process)
        {
            try
            {
                using var searcher = new ManagementObjectSearcher("SELECT CommandLine FROM Win32_Process WHERE ProcessId = " + process.Id);
                using var results = searcher.Get();
                return results.Cast<ManagementBaseObject>().FirstOrDefault()?["CommandLine"]?.ToString();
            }
            catch (ManagementException)
            {
                return null;
            }
        }
    }
}
