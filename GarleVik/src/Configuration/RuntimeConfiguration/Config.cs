using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
using GarleVik.Configuration.Metrics;
using Newtonsoft.Json;

namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// The constructor fills the generic, update and metrics sections, so a new Config serializes
    /// with those sections present; Components stays null.
    /// </summary>
    public class Config
    {
        public Config()
        {
            GenericConfiguration = new AgentParametersDto();
            UpdateConfiguration = new UpdateConfiguration();
            MetricsConfiguration = new MetricsConfiguration();
        }

        [JsonProperty("components")]
        public Dictionary<string, ConfigurationComponent> Components;
        [JsonProperty("generic")]
        public AgentParametersDto GenericConfiguration { get; set; }
        [JsonProperty("update")]
        public UpdateConfiguration UpdateConfiguration { get; set; }
        [JsonProperty("metrics")]
        public MetricsConfiguration MetricsConfiguration { get; set; }
    }
}
