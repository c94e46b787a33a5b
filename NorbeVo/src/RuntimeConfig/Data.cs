using Newtonsoft.Json;

namespace NorbeVo.RuntimeConfig
{
    public class Data
    {

        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
