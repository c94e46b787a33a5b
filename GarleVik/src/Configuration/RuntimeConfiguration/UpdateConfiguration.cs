using Newtonsoft.Json;

namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// Defaults used when the "update" section or one of its fields is absent.
    /// </summary>
    public class UpdateConfiguration
    {
        public UpdateConfiguration()
        {
            Period = 10;
            SwVersion = "INFO";
            AppDataPath = "\\Roaming\\ZenveRa";
        }

        [JsonProperty("period")]
        public int Period { get; set; }
        [JsonProperty("swVersion")]
        public string SwVersion { get; set; }
        [JsonProperty("appDataPath")]
        public string AppDataPath { get; set; }
    }
}
