using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelvatorNativeMessagingHost
{
    /// <summary>
    /// The configuration the desktop app sends for the browser extension. Its fields are the
    /// desktop app's, so every member is kept as received and handed on whole.
    /// </summary>
    public class Configuration
    {
        [JsonExtensionData]
        private IDictionary<string, JToken> _fields = new Dictionary<string, JToken>();

        public JObject GetJObject() => JObject.FromObject(this);
    }
}
