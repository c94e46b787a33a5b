using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
namespace GarleVik.KiotaModels.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// Agent functional configuration response
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentFunctionalConfigurationResponse : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Agent functional configuration DTO</summary>
        public AgentFunctionalConfigurationDto? AgentFunctionalConfigurationDto { get; set; }
        /// <summary>The hashCode property</summary>
        public int? HashCode { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentFunctionalConfigurationResponse"/> and sets the default values.
        /// </summary>
        public AgentFunctionalConfigurationResponse() {
            // The empty map keeps unrecognised response members so they come back out on
            // Serialize.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentFunctionalConfigurationResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The parse node must be non-null, though it is not read further.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // A plain instance is always created; no discriminator mapping exists.
            return new AgentFunctionalConfigurationResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The wrapped configuration is parsed by its own field table, so unknown inner fields
            // end up in its AdditionalData, not in this one.
            return new Dictionary<string, Action<IParseNode>> {
                {"agentFunctionalConfigurationDto", n => { AgentFunctionalConfigurationDto = n.GetObjectValue<AgentFunctionalConfigurationDto>(AgentFunctionalConfigurationDto.CreateFromDiscriminatorValue); } },
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Throws on a null writer before anything is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The nested configuration writes its own members, including its own extra data.
            writer.WriteObjectValue<AgentFunctionalConfigurationDto>("agentFunctionalConfigurationDto", AgentFunctionalConfigurationDto);
            // HashCode stays nullable, so a missing value goes to the writer as null.
            writer.WriteIntValue("hashCode", HashCode);
            // Extra top-level members follow the configuration and hashCode.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
