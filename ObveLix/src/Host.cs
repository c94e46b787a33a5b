using System.Buffers.Binary;
using System.Text;

using GarleVik.Log;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelvatorNativeMessagingHost
{
    /// <summary>
    /// A browser native-messaging host: writes its manifest, registers it with each supported
    /// browser and reads the browser's messages from standard input.
    /// </summary>
    public abstract class Host
    {
        protected readonly ILogger logger;
        private readonly bool sendConfirmationReceipt;

        public abstract string Hostname { get; }

        public List<ChromiumBrowser> SupportedBrowsers { get; } = new List<ChromiumBrowser>();

        /// <summary>
        /// The manifest lies next to the executable and is named after the host.
        /// </summary>
        public string ManifestPath => Path.Combine(AppContext.BaseDirectory, Hostname + ".json");

        protected Host(ILogger logger, bool sendConfirmationReceipt)
        {
            this.logger = logger;
            this.sendConfirmationReceipt = sendConfirmationReceipt;
        }

        protected abstract void ProcessReceivedMessage(string data);

        /// <summary>
        /// An existing manifest is kept unless overwrite is set.
        /// </summary>
        public void GenerateManifest(string description, string[] allowedOrigins, bool overwrite)
        {
            if (File.Exists(ManifestPath) && !overwrite)
            {
                logger.Info("Manifest exists already: " + ManifestPath);
                return;
            }
            var manifest = new JObject
            {
                ["name"] = Hostname,
                ["description"] = description,
                ["path"] = Environment.ProcessPath,
                ["type"] = "stdio",
                ["allowed_origins"] = new JArray(allowedOrigins),
            };
            File.WriteAllText(ManifestPath, manifest.ToString());
            logger.Info("Manifest generated: " + ManifestPath);
        }

        public void Register()
        {
            foreach (var browser in SupportedBrowsers) browser.Register(Hostname, ManifestPath);
        }

        public void Unregister()
        {
            foreach (var browser in SupportedBrowsers) browser.Unregister(Hostname);
        }

        public void Listen() => Listen(Console.OpenStandardInput(), Console.OpenStandardOutput());

        /// <summary>
        /// Each message is a 4-byte little-endian length followed by that many bytes of UTF-8.
        /// Returns when the input ends.
        /// </summary>
        public void Listen(Stream input, Stream output)
        {
            var lengthBytes = new byte[4];
            while (input.ReadAtLeast(lengthBytes, 4, false) == 4)
            {
                var data = new byte[BinaryPrimitives.ReadInt32LittleEndian(lengthBytes)];
                if (input.ReadAtLeast(data, data.Length, false) < data.Length) break;
                var message = Encoding.UTF8.GetString(data);
                ProcessReceivedMessage(message);
                if (sendConfirmationReceipt)
                {
                    SendMessage(output, new JObject { ["message"] = "Confirmation of receipt", ["data"] = message });
                }
            }
            logger.Info("Standard input ended");
        }

        private static void SendMessage(Stream output, JObject data)
        {
            var encodedData = Encoding.UTF8.GetBytes(data.ToString(Formatting.None));
            var lengthBytes = new byte[4];
            BinaryPrimitives.WriteInt32LittleEndian(lengthBytes, encodedData.Length);
            output.Write(lengthBytes);
            output.Write(encodedData);
            output.Flush();
        }
    }
}
