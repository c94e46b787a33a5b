using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
using GarleVik.Configuration.Metrics;
using Newtonsoft.Json;

namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// Same shape as Config but with a "network" section, and with no constructor defaults, so
    /// absent sections stay null.
    /// </summary>
    public class DeprecatedConfig
    {
        [JsonProperty("components")]
        public Dictionary<string, ConfigurationComponent> Components;
        [JsonProperty("network")]
        public Network Network { get; set; }
        [JsonProperty("generic")]
        public AgentParametersDto GenericConfiguration { get; set; }
        [JsonProperty("update")]
        public UpdateConfiguration UpdateConfiguration { get; set; }
        [JsonProperty("metrics")]
        public MetricsConfiguration MetricsConfiguration { get; set; }
    }
}
