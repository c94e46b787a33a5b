using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
namespace GarleVik.KiotaModels.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// Request for the Extension for the given browser
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentExtensionRequest : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The browser property</summary>
        public string? Browser { get; set; }
        /// <summary>The extensionId property</summary>
        public string? ExtensionId { get; set; }
        /// <summary>The version property</summary>
        public string? Version { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentExtensionRequest"/> and sets the default values.
        /// </summary>
        public AgentExtensionRequest() {
            // An empty map, not null, lets unknown JSON members be collected while reading and
            // written back later.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentExtensionRequest CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The parse node is checked for null only; it has no other use in this factory.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // Always returns this exact type, because the request has no polymorphic variants.
            return new AgentExtensionRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // All three members are read as plain strings, and browser and version values are not
            // checked or normalised here.
            return new Dictionary<string, Action<IParseNode>> {
                {"browser", n => { Browser = n.GetStringValue(); } },
                {"extensionId", n => { ExtensionId = n.GetStringValue(); } },
                {"version", n => { Version = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before any output is produced.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("browser", Browser);
            writer.WriteStringValue("extensionId", ExtensionId);
            writer.WriteStringValue("version", Version);
            // Additional data is emitted after browser, extensionId and version, so a duplicate
            // key there would repeat a known member.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
