using System;
using GarleVik.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GarleVik.Event.SystemEvent
{
    /// <summary>
    /// Serialized with the enum written as its name under "type", so renaming enum members changes
    /// the JSON sent.
    /// </summary>
    public struct SystemEvent
    {
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("type")]
        public SystemEventType SystemEventType { get; set; }
        [JsonProperty("timestamp")]
        public DateTime Timestamp { get; set; }
        [JsonProperty("user")]
        public string User { get; set; }
        [JsonProperty("context")]
        public string Context { get; set; }

        // user is masked to avoid sending sensitive information.
        public override string ToString() => $"[Event={this.SystemEventType}, User={StringUtils.Sha256Hash(User)}, Timestamp={Timestamp}, Context={Context}]";
    }
}
