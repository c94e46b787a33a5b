using GarleVik.Log;

using Microsoft.Win32;

namespace PelvatorNativeMessagingHost
{
    /// <summary>
    /// A browser that finds native-messaging hosts under
    /// HKCU\&lt;registryKeyBase&gt;NativeMessagingHosts\&lt;host name&gt;, whose default value is the manifest path.
    /// </summary>
    public class ChromiumBrowser
    {
        private readonly ILogger logger;

        public string BrowserName { get; }
        public string RegistryKeyBase { get; }

        public ChromiumBrowser(string browserName, string registryKeyBase, ILogger logger)
        {
            BrowserName = browserName;
            RegistryKeyBase = registryKeyBase;
            this.logger = logger;
        }

        private string HostKey(string hostname) => RegistryKeyBase + "NativeMessagingHosts\\" + hostname;

        public void Register(string hostname, string manifestPath)
        {
            // CreateSubKey also opens a key that already exists, so registering the same host
            // again overwrites the manifest path.
            using (var key = Registry.CurrentUser.CreateSubKey(HostKey(hostname)))
            {
                // The empty name sets the key's default value, which is where the manifest path is
                // read from.
                key.SetValue("", manifestPath, RegistryValueKind.String);
            }
            logger.Info($"Registered host {hostname} with {BrowserName}");
        }

        public void Unregister(string hostname)
        {
            // With false, a host that was never registered is no error, so Unregister can be
            // called repeatedly.
            Registry.CurrentUser.DeleteSubKeyTree(HostKey(hostname), false);
            logger.Info($"Unregistered host {hostname} from {BrowserName}");
        }
    }
}
