#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Activity attribute list holds attributes set in the bot's studio, e.g. Text to Type and Url with keys in the form `Text to Type_{attribute UUID}` and `Url_{attribute UUID}`
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentRecordedActivityRequest_attributes : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest_attributes"/> and sets the default values.
        /// </summary>
        public AgentRecordedActivityRequest_attributes()
        {
            // This type has no declared properties. Every attribute key, in the form
            // "Name_{uuid}", is stored only in AdditionalData.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest_attributes"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest_attributes CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // There is no discriminator to read, so the factory always returns a new instance of
            // this type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest_attributes();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The deserializer map is empty on purpose, so every incoming key falls through to
            // AdditionalData. Adding an entry here would take that key out of the dictionary.
            return new Dictionary<string, Action<IParseNode>>
            {
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Serialization writes only AdditionalData, so the output JSON holds exactly the keys
            // in that dictionary. An empty dictionary is written as an empty object.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
