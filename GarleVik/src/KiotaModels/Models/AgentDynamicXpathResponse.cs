using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
namespace GarleVik.KiotaModels.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// Response with the XPATH configuration
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentDynamicXpathResponse : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The hashCode property</summary>
        public int? HashCode { get; set; }
        /// <summary>The xpathDynamicConfiguration property</summary>
        public string? XpathDynamicConfiguration { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentDynamicXpathResponse"/> and sets the default values.
        /// </summary>
        public AgentDynamicXpathResponse() {
            // The map starts empty so unknown server fields picked up during reading survive a
            // later Serialize.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentDynamicXpathResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The null check comes before construction, so callers get ArgumentNullException and
            // never a half-built model.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // No discriminator is read; every payload maps to this one class.
            return new AgentDynamicXpathResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The XPath configuration is kept as a raw string, and any structure inside it is not
            // parsed here.
            return new Dictionary<string, Action<IParseNode>> {
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
                {"xpathDynamicConfiguration", n => { XpathDynamicConfiguration = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Throws on a null writer before any field is emitted.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("hashCode", HashCode);
            // A null configuration is handed to the writer as is, with no default substituted.
            writer.WriteStringValue("xpathDynamicConfiguration", XpathDynamicConfiguration);
            // Unknown members come last, so they follow the two known fields in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
