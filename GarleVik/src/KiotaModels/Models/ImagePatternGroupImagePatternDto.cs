using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Kiota-generated model for one image pattern's entry in a pattern group; regenerating the
    /// client overwrites hand edits, so changes belong in the OpenAPI description.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ImagePatternGroupImagePatternDto : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The id property</summary>
        public long? Id { get; set; }
        /// <summary>The imagePatternId property</summary>
        public long? ImagePatternId { get; set; }
        /// <summary>The priority property</summary>
        public int? Priority { get; set; }
        /// <summary>
        /// Instantiates a new ImagePatternGroupImagePatternDto and sets the default values.
        /// </summary>
        public ImagePatternGroupImagePatternDto()
        {
            // Keeps AdditionalData non-null so unknown JSON properties can be stored on read and
            // written back by Serialize.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ImagePatternGroupImagePatternDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static ImagePatternGroupImagePatternDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is not inspected; this type has no subtypes, so a plain instance is always
            // returned.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new ImagePatternGroupImagePatternDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // A new dictionary is built on every call, and each lambda writes into this instance;
            // keys must match the JSON property names exactly.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"id", n => { Id = n.GetLongValue(); } },
                {"imagePatternId", n => { ImagePatternId = n.GetLongValue(); } },
                {"priority", n => { Priority = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Each nullable property is passed as is; how a null value is written is up to the
            // writer.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteLongValue("id", Id);
            writer.WriteLongValue("imagePatternId", ImagePatternId);
            writer.WriteIntValue("priority", Priority);
            // Written last so that round-tripped unknown fields follow the known ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
