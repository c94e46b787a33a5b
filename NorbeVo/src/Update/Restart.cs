using GarleVik.Log;
using System.Diagnostics;

namespace NorbeVo.Update;

public class Restart
{
    private ILogger _logger;
    /// <summary>
    /// Relative path, resolved against the process working directory.
    /// </summary>
    private const string RestartMarker = "../../restart";
    public Restart(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Execute shutdown if restart nessesseary
    /// </summary>
    public void ForceSystemRestart()
    {
        try
        {
            if (!File.Exists(RestartMarker))
                return;

            // The marker is deleted before the shutdown is scheduled, so one marker triggers only
            // one restart.
            File.Delete(RestartMarker);
            using var p = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = "cmd",
                    Arguments = $"/C shutdown -r -t 7200"
                }
            };
            p.Start();
        }
        catch(Exception)
        {
            _logger.Error($"Could not delete ../../restart");
        }
    }

    public void KillExtensionHost()
    {
        try
        {
            var processes = Process.GetProcessesByName("ObveLix");

            foreach (Process prc in processes)
            {
                using (prc)
                {
                    try
                    {
                        prc.Kill();
                    }
                    catch (Exception e)
                    {
                        _logger.Error($"Could not kill ObveLix {prc.Id}: {e.Message}");
                    }
                }
            }
        }
        catch(Exception)
        {

        }
    }
}
