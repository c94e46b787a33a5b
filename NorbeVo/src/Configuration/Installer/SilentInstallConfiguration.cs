/*
 * Holds the settings for a silent install and, when Store is called, writes them as JSON to a
 * fixed file. Each property is written under its JsonProperty key.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace NorbeVo.Configuration.Installer
{
    public class SilentInstallConfiguration
    {
        /// <summary>
        /// The path is relative, so it resolves against the process's current working directory and
        /// lands two levels above it.
        /// </summary>
        private const string _path = "../../installer_config.json";

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("server-url")]
        public string ServerUrl { get; set; }

        [JsonProperty("admin-url")]
        public string AdminUrl { get; set; }

        [JsonProperty("base-url")]
        public string BaseUrl { get; set; }

        [JsonProperty("installation-type")]
        public string InstallationType { get; set; }

        [JsonProperty("sections")]
        public List<string> Sections { get; set; }

        public void Store()
        {
            var contents = JsonConvert.SerializeObject(this);
            // Overwrites any existing file. If the target directory does not exist, WriteAllText
            // throws.
            File.WriteAllText(_path, contents);
        }
    }

}
