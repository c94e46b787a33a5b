using System.Collections.Generic;
using Newtonsoft.Json;

namespace GarleVik.Configuration.RuntimeConfiguration
{
    /// <summary>
    /// One configurable component entry, with JSON names set through the attributes.
    /// </summary>
    public class ConfigurationComponent
    {
        [JsonProperty("path")]
        public string Path { get; set; }
        [JsonProperty("executable")]
        public string Executable { get; set; }
        [JsonProperty("workdir")]
        public string WorkingDirectory { get; set; }
        [JsonProperty("pattern")]
        public string ParamConstructPattern { get; set; }
        [JsonProperty("staticParameters")]
        public List<Parameter> StaticParameters { get; set; }
        [JsonProperty("constParameters")]
        public List<string> ConstParameters { get; set; }
    }
}
