using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
namespace GarleVik.KiotaModels.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// Configured element response
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentConfiguredElementResponse : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The hashCode property</summary>
        public int? HashCode { get; set; }
        /// <summary>The task mining elements</summary>
        public List<AgentTaskLevelRuleDto>? TaskMiningElements { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentConfiguredElementResponse"/> and sets the default values.
        /// </summary>
        public AgentConfiguredElementResponse() {
            // Starting with an empty map rather than null lets the deserializer store JSON members
            // that have no entry in the field table, so they can be written back unchanged.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentConfiguredElementResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            // A null node is rejected at once, even though this type has no discriminator and the
            // node is not otherwise read.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // There are no subtypes, so every payload becomes this class whatever its
            // discriminator field holds.
            return new AgentConfiguredElementResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON member names exactly, case included; a member with no key
            // here goes into AdditionalData instead of a property.
            return new Dictionary<string, Action<IParseNode>> {
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
                {"taskMiningElements", n => { TaskMiningElements = n.GetCollectionOfObjectValues<AgentTaskLevelRuleDto>(AgentTaskLevelRuleDto.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer is rejected before anything is written, so no partial output is
            // produced.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("hashCode", HashCode);
            // A null list is passed straight through; whether the member is left out or written as
            // null is up to the writer.
            writer.WriteCollectionOfObjectValues<AgentTaskLevelRuleDto>("taskMiningElements", TaskMiningElements);
            // Extra data is written last, after the known fields; a key in it that matches a known
            // name would give that member twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
