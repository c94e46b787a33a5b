#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace GarleVik.KiotaModels.Models {
    // Response model for the view-mapping-rules endpoint; JSON keys missing from the deserializer
    // map are kept in AdditionalData rather than dropped.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ViewNameMappingRulesResponse : IAdditionalDataHolder, IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Null when the payload has no "hashCode" key or it is null.
        /// </summary>
        public int? HashCode { get; set; }
        /// <summary>
        /// Null, not empty, when the payload has no "viewNameMappingDtoList" key.
        /// </summary>
        public List<ViewNameMappingAgentDto>? ViewNameMappingDtoList { get; set; }
        /// <summary>
        /// Instantiates a new ViewNameMappingRulesResponse and sets the default values.
        /// </summary>
        public ViewNameMappingRulesResponse() {
            // Created eagerly so that parsing and WriteAdditionalData never meet a null
            // dictionary.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ViewNameMappingRulesResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new ViewNameMappingRulesResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // There is no discriminator to read, so a node that is not null always yields this
            // same type.
            return new ViewNameMappingRulesResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON property names exactly; renaming one sends that field into
            // AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
                {"viewNameMappingDtoList", n => { ViewNameMappingDtoList = n.GetCollectionOfObjectValues<ViewNameMappingAgentDto>(ViewNameMappingAgentDto.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Null properties are handed to the writer too, and the writer decides whether to omit
            // them.
            writer.WriteIntValue("hashCode", HashCode);
            writer.WriteCollectionOfObjectValues<ViewNameMappingAgentDto>("viewNameMappingDtoList", ViewNameMappingDtoList);
            // Written last so unknown fields keep round-tripping after the known ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
