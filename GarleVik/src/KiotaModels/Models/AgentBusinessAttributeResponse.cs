using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
#pragma warning disable CS0618
namespace GarleVik.KiotaModels.Models
{
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentBusinessAttributeResponse : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The businessAttributesEvent property</summary>
        public AgentBusinessAttributesEventDto? BusinessAttributesEvent { get; set; }
        /// <summary>The hashCode property</summary>
        public int? HashCode { get; set; }
        /// <summary>
        /// Instantiates a new AgentBusinessAttributeResponse and sets the default values.
        /// </summary>
        public AgentBusinessAttributeResponse()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentBusinessAttributeResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // The result is always the base type, whatever the parse node holds.
            return new AgentBusinessAttributeResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                {"businessAttributesEvent", n => { BusinessAttributesEvent = n.GetObjectValue<AgentBusinessAttributesEventDto>(AgentBusinessAttributesEventDto.CreateFromDiscriminatorValue); } },
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<AgentBusinessAttributesEventDto>("businessAttributesEvent", BusinessAttributesEvent);
            // A null HashCode is passed to the writer as is; whether it is written depends on the
            // writer.
            writer.WriteIntValue("hashCode", HashCode);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
