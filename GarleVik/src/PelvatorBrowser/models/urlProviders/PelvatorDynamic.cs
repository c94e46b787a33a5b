using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelvatorBrowser.models.urlProviders
{
    /// <summary>
    /// One browser condition of the dynamic xpath configuration, kept whole as the server sends it.
    /// </summary>
    public class PelvatorDynamic
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> Conditions { get; set; } = new Dictionary<string, JToken>();
    }
}
