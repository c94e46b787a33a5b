/*
 * A string key and value pair, serialized to JSON as key and value.
 */
using Newtonsoft.Json;

namespace NorbeVo.Configuration
{
    public class Parameter
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
