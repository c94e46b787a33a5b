using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
namespace GarleVik.KiotaModels.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// Agent message DTO
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentMessageDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The category property</summary>
        public AgentMessageDto_category? Category { get; set; }
        /// <summary>The level property</summary>
        public AgentMessageDto_level? Level { get; set; }
        /// <summary>The message property</summary>
        public string? Message { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentMessageDto"/> and sets the default values.
        /// </summary>
        public AgentMessageDto() {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentMessageDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AgentMessageDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"category", n => { Category = n.GetEnumValue<AgentMessageDto_category>(); } },
                {"level", n => { Level = n.GetEnumValue<AgentMessageDto_level>(); } },
                {"message", n => { Message = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteEnumValue<AgentMessageDto_category>("category", Category);
            writer.WriteEnumValue<AgentMessageDto_level>("level", Level);
            writer.WriteStringValue("message", Message);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
