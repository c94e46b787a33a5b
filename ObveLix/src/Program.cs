/*
 * Entry point of the native messaging host. It sets up logging, works out which extension launched
 * it, records the product version and builds the host with three supported browsers. It then
 * handles the install switches before listening. Logging is configured twice: first with "unknown"
 * in the file name so early failures are recorded, then again once the extension id is known.
 */
using GarleVik.Log;
using GarleVik.Process;
using GarleVik.Utils;
using GarleVik.Version;

using PelvatorNativeMessagingHost;

using System.Reflection;

using Process = System.Diagnostics.Process;

namespace ObveLix
{
    class Program
    {
        /// <summary>
        /// Holds one origin: the prefix, then the same 32-character id as MyHost.ChromeExtensionId,
        /// then a slash. Using CHROME_EXTENSION before its declaration works because a const is
        /// fixed at compile time.
        /// </summary>
        private static readonly string[] AllowedOrigins = [$"{CHROME_EXTENSION}mfjhecbpfpgaamljbngeepkpalfddabc/"];
        private const string CHROME_EXTENSION = "chrome-extension://";
        private static readonly string Description = "PELVATOR.ai Native Messaging Host";
        /// <summary>
        /// Stays null until MyHost is constructed inside the try block.
        /// </summary>
        private static Host Host = null;
        private static PelvatorMainLogger? logger { get; set; } = null;
        private static void Main(string[] args)
        {

            // To be able to see some logs if something went wrong
            string extensionId = "unknown";
            // The file sits under Public on the drive that PathUtil returns, named
            // extension_host_unknown_.log until the id is found.
            PelvatorMainLogger.ConfigureLogger(Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public\\" + "PelvatorCache\\" + "logs\\" + $"extension_host_{extensionId}_.log"));
            #region Logger Setup and dependency injections
            logger = new PelvatorMainLogger();
            #endregion

            try
            {
                #region Detect the connected extension
                var currentProcess = Process.GetCurrentProcess();
                IEnumerable<Process> processes = Process.GetProcessesByName(currentProcess.ProcessName);

                var myCommandline = ProcessUtils.GetCommandLine(currentProcess);

                // Without a readable command line Main returns at once and logs nothing more.
                if (myCommandline == null) { return; }

                int index = myCommandline.IndexOf(CHROME_EXTENSION);
                if (index != -1 && index + CHROME_EXTENSION.Length + 32 <= myCommandline.Length)
                {
                    extensionId = myCommandline.Substring(index + CHROME_EXTENSION.Length, 32);
                }
                else
                {
                    // Split the command line to add extensionId as args from manifest, but in firefox that aint exists and pid get busy
                    var matches = myCommandline.Split(new[] { '"' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var match in matches)
                    {
                        if (!string.IsNullOrEmpty(match) && match.Contains("@"))
                        {
                            extensionId = match;
                        }
                    }
                }
                #endregion

                // Moves logging to a file for this id, such as extension_host_<id>_.log, so copies
                // for different extensions write to different files. A new logger is created after
                // it.
                PelvatorMainLogger.ConfigureLogger(Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public\\" + "PelvatorCache\\" + "logs\\" + $"extension_host_{extensionId}_.log"));

                #region Logger Setup and dependency injections
                logger = new PelvatorMainLogger();
                #endregion

                #region VersionProvider Initialization
                // The product version of this executable's file feeds VersionProvider, whose text
                // the next log line prints.
                var fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
                VersionProvider.Construct(fileVersion);
                #endregion

                logger.Info("Pelvator extension host start " + VersionProvider.VersionToPrint);

                #region MyHost and FrontEnd Browser Config - Chrome | EDGE | Firefox
                ///// MyHost Initialization
                Host = new MyHost(logger);
                // Each browser is added with a display name and a registry path under SOFTWARE.
                ChromiumBrowser supportedBrowserForChrome = new ChromiumBrowser("Google Chrome", "SOFTWARE\\Google\\Chrome\\", logger);
                // Only popular browser for our use and growth
                ChromiumBrowser supportedBrowserForMSEdge = new ChromiumBrowser("Microsoft Edge", "SOFTWARE\\Microsoft\\Edge\\", logger);
                ChromiumBrowser supportedBrowserForFirefox = new ChromiumBrowser("Firefox", "SOFTWARE\\Mozilla\\", logger);
                Host!.SupportedBrowsers.Add(supportedBrowserForChrome);
                Host!.SupportedBrowsers.Add(supportedBrowserForMSEdge);
                Host!.SupportedBrowsers.Add(supportedBrowserForFirefox);

                #endregion

                foreach (var arg in args)
                {
                    // Contains means any argument that holds --register matches. Registration
                    // writes the manifest with AllowedOrigins and then falls through to Listen, so
                    // the process keeps running.
                    if (arg.Contains("--register"))  // This is only for initial installation or json corruption
                    {
                        // For project installation
                        Host!.GenerateManifest(Description, AllowedOrigins, false);

                        Host!.Register();
                    }
                    else if (arg.Contains("--unregister")) // This is only for initial installation or json corruption
                    {
                        // Unregistering ends the process with exit code 1 and never reaches
                        // Listen.
                        Host!.Unregister();
                        System.Environment.Exit(1);
                    }
                }

                // Run the HostRunner (Chrome, Edge or Firefox)
                Host.Listen();

            }
            catch (Exception systemException)
            {
                // Logs any exception from start-up or from Listen, after which Main returns.
                logger?.Error(systemException.ToString());
            }
        }
    }
}
