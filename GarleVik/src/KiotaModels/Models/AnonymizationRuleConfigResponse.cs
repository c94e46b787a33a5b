#pragma warning disable CS0618
using GarleVik.KiotaModels;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Full rule list with a server-supplied HashCode that is carried through unchanged; this type
    /// does not derive it from the list.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AnonymizationRuleConfigResponse : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The anonymizationRuleConfigDtoList property</summary>
        public List<AnonymizationRuleConfigDto>? AnonymizationRuleConfigDtoList { get; set; }
        /// <summary>The hashCode property</summary>
        public int? HashCode { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AnonymizationRuleConfigResponse"/> and sets the default values.
        /// </summary>
        public AnonymizationRuleConfigResponse() {
            // Always initialized so unknown fields are never lost during parsing.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="AnonymizationRuleConfigResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AnonymizationRuleConfigResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Only the null check uses the node; the result is always this base type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AnonymizationRuleConfigResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each rule in the array is built by AnonymizationRuleConfigDto's own factory; an
            // absent array leaves the list null, not empty.
            return new Dictionary<string, Action<IParseNode>> {
                {"anonymizationRuleConfigDtoList", n => { AnonymizationRuleConfigDtoList = n.GetCollectionOfObjectValues<AnonymizationRuleConfigDto>(AnonymizationRuleConfigDto.CreateFromDiscriminatorValue)?.AsList(); } },
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<AnonymizationRuleConfigDto>("anonymizationRuleConfigDtoList", AnonymizationRuleConfigDtoList);
            writer.WriteIntValue("hashCode", HashCode);
            // Extra properties are written after the list and hash code.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
