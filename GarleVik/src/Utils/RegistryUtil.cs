using GarleVik.Log;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace GarleVik.Utils
{
    /// <summary>
    /// Registers the browser native-messaging host "ai.pelvator.agent" (the ObveLix.exe copied to
    /// the public cache) for Chrome, Edge and Firefox machine-wide, as ObveLix --register does for
    /// one user.
    /// </summary>
    public static class RegistryUtil
    {
        private const string HostName = "ai.pelvator.agent";
        private static readonly string[] BrowserKeys = { "SOFTWARE\\Google\\Chrome\\", "SOFTWARE\\Microsoft\\Edge\\", "SOFTWARE\\Mozilla\\" };

        public static void AddHostsToRegistry(ILogger logger)
        {
            try
            {
                var hostFolder = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public", "PelvatorCache", "Host");
                var manifestPath = Path.Combine(hostFolder, HostName + ".json");
                if (!File.Exists(manifestPath))
                {
                    File.WriteAllText(manifestPath, JsonConvert.SerializeObject(new
                    {
                        name = HostName,
                        description = "PELVATOR.ai Native Messaging Host",
                        path = Path.Combine(hostFolder, "ObveLix.exe"),
                        type = "stdio",
                        allowed_origins = new[] { "chrome-extension://mfjhecbpfpgaamljbngeepkpalfddabc/" }
                    }, Formatting.Indented));
                }

                foreach (var browserKey in BrowserKeys)
                {
                    using var key = Registry.LocalMachine.CreateSubKey(browserKey + "NativeMessagingHosts\\" + HostName);
                    key.SetValue("", manifestPath);
                }
                logger.Info("Native messaging host registered: " + manifestPath);
            }
            catch (Exception e)
            {
                logger.Error("Native messaging host registration failed: " + e.Message);
            }
        }

        public static void RemoveNativeHostFromRegistry(ILogger logger)
        {
            foreach (var browserKey in BrowserKeys)
            {
                try
                {
                    Registry.LocalMachine.DeleteSubKeyTree(browserKey + "NativeMessagingHosts\\" + HostName, false);
                }
                catch (Exception e)
                {
                    logger.Error("Native messaging host removal failed: " + e.Message);
                }
            }
            logger.Info("Native messaging host removed");
        }
    }
}
