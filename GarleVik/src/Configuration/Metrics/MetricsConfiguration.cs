using System.Collections.Generic;
using Newtonsoft.Json;
using TalvaNor.Configuration;

namespace GarleVik.Configuration.Metrics
{
    /// <summary>
    /// The "metrics" section of admin_config.json; the constructor gives the defaults used when a
    /// property is absent.
    /// </summary>
    public class MetricsConfiguration
    {
        public MetricsConfiguration()
        {
            Threshold = new Threshold();
            Prometheus = new PrometheusConfiguration();
            Ignore = new List<string>();
            PelvatorProcesses = new PelvatorSpecific();
        }

        [JsonProperty("threshold")]
        public Threshold Threshold { get; set; }
        [JsonProperty("prometheus")]
        public PrometheusConfiguration Prometheus { get; set; }
        [JsonProperty("ignore")]
        public List<string> Ignore { get; set; }
        [JsonProperty("pelvatorProcesses")]
        public PelvatorSpecific PelvatorProcesses { get; set; }
    }
}
