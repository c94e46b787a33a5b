using Newtonsoft.Json;

namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// The defaults apply when a property is absent from the JSON; the URLs stay null.
    /// </summary>
    public class Network
    {
        public Network()
        {
            Storage = "FILES";
            DeepTrace = false;
            OfflineMode = false;
        }

        [JsonProperty("baseUrl")]
        public string BaseUrl { get; set; }
        [JsonProperty("serverUrl")]
        public string ServerUrl { get; set; }
        [JsonProperty("adminUrl")] 
        public string AdminUrl { get; set; }
        [JsonProperty("offlineMode")]
        public bool OfflineMode { get; set; }
        [JsonProperty("deepTrace")]
        public bool DeepTrace { get; set; }
        [JsonProperty("storage")]
        public string Storage { get; set; }
    }
}
