using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
#pragma warning disable CS0618
namespace GarleVik.KiotaModels.Models
{
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentBusinessAttributeRequest : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The businessAttributesEvent property</summary>
        public AgentBusinessAttributesEventDto? BusinessAttributesEvent { get; set; }
        /// <summary>
        /// Instantiates a new AgentBusinessAttributeRequest and sets the default values.
        /// </summary>
        public AgentBusinessAttributeRequest()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentBusinessAttributeRequest CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The discriminator is not inspected; this always creates the base type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AgentBusinessAttributeRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Only the "businessAttributesEvent" key is mapped. Other keys go to AdditionalData.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"businessAttributesEvent", n => { BusinessAttributesEvent = n.GetObjectValue<AgentBusinessAttributesEventDto>(AgentBusinessAttributesEventDto.CreateFromDiscriminatorValue); } },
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
            // AdditionalData is written after the known fields, so round-tripping keeps fields
            // this model does not describe.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
