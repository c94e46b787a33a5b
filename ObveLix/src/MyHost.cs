/*
 * Starts the two per-user pipe servers for the browser extension that launched this process, and
 * passes every message the base host receives to the native-message pipe. The constructor first
 * reads the launching extension's id from this process's command line and ends other running
 * copies of this program that were launched for the same id. It then picks the pipe name prefixes
 * by matching that id against the known extension ids. Received messages are chained onto one
 * task, so they reach NativeMessageServer.Send in the order they arrive, and that server writes
 * them to its pipe from its own timer.
 */
using System.IO.Pipes;

using GarleVik.Log;
using GarleVik.Process;

using PelvatorNativeMessagingHost;

using Process = System.Diagnostics.Process;

namespace ObveLix
{
    public class MyHost : Host
    {
        public override string Hostname => "ai.pelvator.agent";
        private const string CHROME_EXTENSION = "chrome-extension://";

        private const string PelvatorChromeNativeMessaging = "pelvator_chrome_native_messaging_";
        private const string PelvatorEdgeNativeMessaging = "pelvator_edge_native_messaging_";
        private const string PelvatorFirefoxNativeMessaging = "pelvator_firefox_native_messaging_";

        private const string PelvatorChromeConfiguration = "pelvator_chrome_configuration_";
        private const string PelvatorEdgeConfiguration = "pelvator_edge_configuration_";
        private const string PelvatorFirefoxConfiguration = "pelvator_firefox_configuration_";

        private const string ChromeExtensionId = "mfjhecbpfpgaamljbngeepkpalfddabc";
        private const string ChromeExtensionGpoOfflineId = "fifdpgingncolpddcbbopecgbclcggbp";
        private const string EdgeExtensionId = "manadnkdekhhfjhdkgmhnpeknbanccgn";
        private const string EdgeExtensionGpoOfflineId = "nnpemnmfnmjjpcgijeokhodabcfjoank";
        private const string FirefoxExtensionId = "pelvator@pelvator.ai";
        private ConfigurationServer? configurationServer;
        private NativeMessageServer? nativeMessageServer;
        private NamedPipeServerStream? messagesServer;
        /// <summary>
        /// Tail of the send chain. It starts completed, so the first continuation runs at once.
        /// </summary>
        private Task sending = Task.CompletedTask;
        public MyHost(ILogger Logger) : base(Logger, false)
        {
            try
            {
                string hash = DetectAndKillOtherInstancesOfHost();
                if (hash.Contains(ChromeExtensionId) || hash.Contains(ChromeExtensionGpoOfflineId))
                {
                    configurationServer = new ConfigurationServer(Logger, PelvatorChromeConfiguration);
                    nativeMessageServer = new NativeMessageServer(Logger, PelvatorChromeNativeMessaging);
                    logger.Info("Start in Chrome Mode");
                }
                else if (hash.Contains(EdgeExtensionId) || hash.Contains(EdgeExtensionGpoOfflineId))
                {
                    configurationServer = new ConfigurationServer(Logger, PelvatorEdgeConfiguration);
                    nativeMessageServer = new NativeMessageServer(Logger, PelvatorEdgeNativeMessaging);
                    logger.Info("Start in Edge Mode");
                }
                else if (hash.Contains(FirefoxExtensionId))
                {
                    configurationServer = new ConfigurationServer(Logger, PelvatorFirefoxConfiguration);
                    nativeMessageServer = new NativeMessageServer(Logger, PelvatorFirefoxNativeMessaging);
                    logger.Info("Start in Firefox Mode");
                }
                else
                {
                    // An unreadable or unrecognised id gets the same prefixes as the
                    // ChromeExtensionId branch.
                    configurationServer = new ConfigurationServer(Logger, PelvatorChromeConfiguration);
                    nativeMessageServer = new NativeMessageServer(Logger, PelvatorChromeNativeMessaging);
                    logger.Info("Start in Chrome Mode");
                }
            }
            catch(System.Exception e)
            {
                // Any exception lands here, including one from Kill on another copy, and leaves
                // any server not yet created as null.
                logger.Error("Error: " + e);
            }
        }

        private static string DetectAndKillOtherInstancesOfHost()
        {
            string connectedExtensionHash = "";
            Process currentProcess = Process.GetCurrentProcess();
            Process[] allProcesses = Process.GetProcessesByName(currentProcess.ProcessName);
            // Check if other instances exists
              var myCommandline = ProcessUtils.GetCommandLine(currentProcess);

            // In case myCommandline is empty, no point in further extension hashes killing
            if (myCommandline == null) { return connectedExtensionHash; }

            // Find hash 
            int index = myCommandline.IndexOf(CHROME_EXTENSION);
            // The bounds check keeps Substring in range. With the prefix at index 10 and its 19
            // characters, the line must be at least 10 + 19 + 32 = 61 characters long.
            if (index != -1 && index + CHROME_EXTENSION.Length + 32 <= myCommandline.Length)
            {
                connectedExtensionHash = myCommandline.Substring(index + CHROME_EXTENSION.Length, 32);
            }
            else
            {
                // Splitting on double quotes yields both the quoted and the unquoted stretches.
                // The loop keeps the last one containing @, because each later match overwrites
                // the earlier one.
                var matches = myCommandline.Split(new[] { '"' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var match in matches)
                {
                    if (!string.IsNullOrEmpty(match) && match.Contains("@"))
                    {
                        connectedExtensionHash = match;
                    }
                }
            }

            // Every process sharing this executable's process name is checked. When no id was
            // found, no process is killed: a 32-character id and a non-empty @ segment both differ
            // from an empty string.
            foreach (Process process in allProcesses)
            {
                if (process.Id != currentProcess.Id)
                {
                    // A process whose command line cannot be read (other user, exited) is skipped.
                    var commandline = ProcessUtils.GetCommandLine(process);
                    if (commandline == null) { continue; }

                    index = commandline.IndexOf(CHROME_EXTENSION);
                    if (index != -1 && index + CHROME_EXTENSION.Length + 32 <= commandline.Length)
                    {
                        var otherHash = commandline.Substring(index + CHROME_EXTENSION.Length, 32);
                        // Only copies launched for exactly the same id are killed, so copies
                        // serving another extension keep running.
                        if (connectedExtensionHash.Equals(otherHash))
                        {   
                            process.Kill();
                        }
                    }
                    else
                    {
                        var matches = commandline.Split(new[] { '"' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var match in matches)
                        {
                            if (!string.IsNullOrEmpty(match) && match.Contains("@") && connectedExtensionHash.Equals(match))
                            {
                                process.Kill();
                            }
                        }
                    }
                }
            }
            return connectedExtensionHash;
        }

        /// <summary>
        /// The base host calls this for each incoming message, and it returns without waiting for
        /// the send.
        /// </summary>
        override protected void ProcessReceivedMessage(string data)
        {
            // Sending runs off the receiving thread, each send after the one before, so the
            // server's queue keeps the messages' order.
            sending = sending.ContinueWith(_ =>
            {
                // ContinueWith with default options runs after the previous send whether that send
                // succeeded or failed, so one failing send does not block the later ones.
                // nativeMessageServer?.Send does nothing while the server is null.
                nativeMessageServer?.Send(data);
            });
        }
    }
}
