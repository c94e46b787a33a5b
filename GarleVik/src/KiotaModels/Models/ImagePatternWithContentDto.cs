using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Generated model pairing an image pattern with its raw bytes and matching metadata; edits are
    /// lost on regeneration.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ImagePatternWithContentDto : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The applicationName property</summary>
        public string ApplicationName { get; set; }
        /// <summary>The content property</summary>
        public byte[] Content { get; set; }
        /// <summary>The id property</summary>
        public long? Id { get; set; }
        /// <summary>The minSimilarity property</summary>
        public int? MinSimilarity { get; set; }
        /// <summary>The priority property</summary>
        public int? Priority { get; set; }
        /// <summary>The resolution property</summary>
        public string Resolution { get; set; }
        /// <summary>The type property</summary>
        public ImagePatternWithContentDto_type? Type { get; set; }
        /// <summary>The viewName property</summary>
        public string ViewName { get; set; }
        /// <summary>
        /// Instantiates a new ImagePatternWithContentDto and sets the default values.
        /// </summary>
        public ImagePatternWithContentDto()
        {
            // A non-null AdditionalData lets properties the service adds later survive a read and
            // write cycle.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ImagePatternWithContentDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static ImagePatternWithContentDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // No discriminator is read; every payload becomes this one class.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new ImagePatternWithContentDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Content arrives as a byte array through GetByteArrayValue, so the wire form is the
            // parse node's binary encoding rather than a number array.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"applicationName", n => { ApplicationName = n.GetStringValue(); } },
                {"content", n => { Content = n.GetByteArrayValue(); } },
                {"id", n => { Id = n.GetLongValue(); } },
                {"minSimilarity", n => { MinSimilarity = n.GetIntValue(); } },
                {"priority", n => { Priority = n.GetIntValue(); } },
                {"resolution", n => { Resolution = n.GetStringValue(); } },
                {"type", n => { Type = n.GetEnumValue<ImagePatternWithContentDto_type>(); } },
                {"viewName", n => { ViewName = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Property order here follows the alphabetical order of the JSON names, not any
            // priority of use.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("applicationName", ApplicationName);
            writer.WriteByteArrayValue("content", Content);
            writer.WriteLongValue("id", Id);
            writer.WriteIntValue("minSimilarity", MinSimilarity);
            writer.WriteIntValue("priority", Priority);
            writer.WriteStringValue("resolution", Resolution);
            // Type is nullable, so a missing or unrecognised enum value reaches the writer as
            // null.
            writer.WriteEnumValue<ImagePatternWithContentDto_type>("type", Type);
            writer.WriteStringValue("viewName", ViewName);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
