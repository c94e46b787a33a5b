#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Server time, used by the agent to check its own clock against it. The threshold is given in
    /// seconds.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentServerTimeDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Agent should log a warning when difference between its own time and time reported by the server is larger than this threshold.</summary>
        public int? AgentTimeDiffThresholdSec { get; set; }
        /// <summary>Server time [UTC]</summary>
        public DateTimeOffset? ServerTimeUtc { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentServerTimeDto"/> and sets the default values.
        /// </summary>
        public AgentServerTimeDto()
        {
            // Both fields are nullable, so a missing threshold or time stays null instead of
            // becoming 0 or MinValue.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentServerTimeDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentServerTimeDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentServerTimeDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The server time is read as a DateTimeOffset, so its offset is kept. A threshold of
            // 30 means a clock difference of more than 30 seconds in either direction should be
            // logged.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"agentTimeDiffThresholdSec", n => { AgentTimeDiffThresholdSec = n.GetIntValue(); } },
                {"serverTimeUtc", n => { ServerTimeUtc = n.GetDateTimeOffsetValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("agentTimeDiffThresholdSec", AgentTimeDiffThresholdSec);
            // The time is written back as a DateTimeOffset along with its offset.
            writer.WriteDateTimeOffsetValue("serverTimeUtc", ServerTimeUtc);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
