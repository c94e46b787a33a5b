using Newtonsoft.Json;

namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// A key/value pair stored under the "staticParameters" list of a component.
    /// </summary>
    public class Parameter
    {
        [JsonProperty("key")]
        public string Key { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
