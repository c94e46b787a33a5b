using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Generated model for how many mouse and window screenshots to take; both counts are nullable.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class NumberOfScreenshotsDto : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The mouse property</summary>
        public int? Mouse { get; set; }
        /// <summary>The window property</summary>
        public int? Window { get; set; }
        /// <summary>
        /// Instantiates a new NumberOfScreenshotsDto and sets the default values.
        /// </summary>
        public NumberOfScreenshotsDto()
        {
            // AdditionalData is created up front so unknown fields are stored rather than dropped.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="NumberOfScreenshotsDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static NumberOfScreenshotsDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // No discriminator lookup; one concrete class only.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new NumberOfScreenshotsDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // A missing key leaves the matching count null, which is distinct from zero.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"mouse", n => { Mouse = n.GetIntValue(); } },
                {"window", n => { Window = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Null counts are handed to the writer unchanged.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("mouse", Mouse);
            writer.WriteIntValue("window", Window);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
