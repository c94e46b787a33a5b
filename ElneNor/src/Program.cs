using System.Windows.Forms;
using ElneNor.Configuration;
using GarleVik.Log;
using GarleVik.Utils;

namespace ElneNor;

internal static class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        PelvatorMainLogger.ConfigureLogger(Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", "logs", "activator.log"));
        var logger = new PelvatorMainLogger();
        var configuration = UtilityConfiguration.Parse(args);
        if (configuration == null)
        {
            logger.Error("Cannot parse cmd line args: " + string.Join(' ', args));
            return;
        }

        Application.Run(new AppUtilityContext(logger, configuration));
    }
}
