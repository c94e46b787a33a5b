#pragma warning disable CS0618
using GarleVik.KiotaModels;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Banned-word dictionaries plus a HashCode from the server. HashCode is a nullable int on the
    /// wire and is not computed locally; it is only read and written back.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AnonymizationBannedWordsResponse : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The dictionaries property</summary>
        public AnonymizationBannedWordsResponse_dictionaries? Dictionaries { get; set; }
        /// <summary>The hashCode property</summary>
        public int? HashCode { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AnonymizationBannedWordsResponse"/> and sets the default values.
        /// </summary>
        public AnonymizationBannedWordsResponse() {
            // Non-null from construction so unmapped fields can be stored.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="AnonymizationBannedWordsResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AnonymizationBannedWordsResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Always returns this exact type; the node is only null-checked.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AnonymizationBannedWordsResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Dictionaries parses through its own factory; because that type declares no fields,
            // all of its content ends up in its AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                {"dictionaries", n => { Dictionaries = n.GetObjectValue<AnonymizationBannedWordsResponse_dictionaries>(AnonymizationBannedWordsResponse_dictionaries.CreateFromDiscriminatorValue); } },
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<AnonymizationBannedWordsResponse_dictionaries>("dictionaries", Dictionaries);
            writer.WriteIntValue("hashCode", HashCode);
            // Additional data follows the two known properties in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
