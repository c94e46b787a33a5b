using Newtonsoft.Json;

namespace GarleVik.Configuration.Metrics
{
    /// <summary>
    /// Per-resource thresholds handed to the process metrics; zero means no threshold.
    /// </summary>
    public class Threshold
    {
        [JsonProperty("cpu")]
        public int CPU { get; set; }
        [JsonProperty("memory")]
        public int Memory { get; set; }
        [JsonProperty("io")]
        public int IO { get; set; }
    }
}
