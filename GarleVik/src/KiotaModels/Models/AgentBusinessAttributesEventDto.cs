using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
#pragma warning disable CS0618
namespace GarleVik.KiotaModels.Models
{
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentBusinessAttributesEventDto : IAdditionalDataHolder, IParsable
    {
        /// <summary>The action property</summary>
        public string? Action { get; set; }
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The businessElements property</summary>
        public AgentBusinessAttributesEventDto_businessElements? BusinessElements { get; set; }
        /// <summary>
        /// Instantiates a new AgentBusinessAttributesEventDto and sets the default values.
        /// </summary>
        public AgentBusinessAttributesEventDto()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentBusinessAttributesEventDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // There is no subtype selection; the base DTO is always returned.
            return new AgentBusinessAttributesEventDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                {"action", n => { Action = n.GetStringValue(); } },
                {"businessElements", n => { BusinessElements = n.GetObjectValue<AgentBusinessAttributesEventDto_businessElements>(AgentBusinessAttributesEventDto_businessElements.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("action", Action);
            // Nested elements are serialized before this object's additional data.
            writer.WriteObjectValue<AgentBusinessAttributesEventDto_businessElements>("businessElements", BusinessElements);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
