#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Open object with no declared properties, so every key inside "dictionaries" is kept only in
    /// AdditionalData, keyed by its JSON name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AnonymizationBannedWordsResponse_dictionaries : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AnonymizationBannedWordsResponse_dictionaries"/> and sets the default values.
        /// </summary>
        public AnonymizationBannedWordsResponse_dictionaries() {
            // The sole storage for this object's content, so it must be non-null before parsing.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="AnonymizationBannedWordsResponse_dictionaries"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AnonymizationBannedWordsResponse_dictionaries CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Null check only; there are no subtypes.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AnonymizationBannedWordsResponse_dictionaries();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Intentionally empty map: with no known keys, the parser routes every property into
            // AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Everything written comes from AdditionalData, so clearing it produces an empty
            // object.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
