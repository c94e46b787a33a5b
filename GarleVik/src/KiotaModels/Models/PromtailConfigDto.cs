using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Generated model for a log-shipping configuration consisting of a path and an integer hash
    /// code.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PromtailConfigDto : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The hashCode property</summary>
        public int? HashCode { get; set; }
        /// <summary>The path property</summary>
        public string Path { get; set; }
        /// <summary>
        /// Instantiates a new PromtailConfigDto and sets the default values.
        /// </summary>
        public PromtailConfigDto()
        {
            // Keeps AdditionalData non-null so extra service fields round-trip.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="PromtailConfigDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static PromtailConfigDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The parse node is null-checked and otherwise unused.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new PromtailConfigDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // HashCode is a plain int property from the payload and has no link to
            // object.GetHashCode.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
                {"path", n => { Path = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Path and hash code are written as received, with no validation here.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("hashCode", HashCode);
            writer.WriteStringValue("path", Path);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
