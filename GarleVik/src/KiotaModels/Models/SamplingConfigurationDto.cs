using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Generated model for the sampling interval and minimum threshold, both given in whole
    /// seconds.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class SamplingConfigurationDto : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The minSamplingThresholdSec property</summary>
        public int? MinSamplingThresholdSec { get; set; }
        /// <summary>The samplingIntervalSec property</summary>
        public int? SamplingIntervalSec { get; set; }
        /// <summary>
        /// Instantiates a new SamplingConfigurationDto and sets the default values.
        /// </summary>
        public SamplingConfigurationDto()
        {
            // A non-null AdditionalData holds fields the model does not describe.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="SamplingConfigurationDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static SamplingConfigurationDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Always creates this class; no subtypes exist.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new SamplingConfigurationDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Values are whole seconds as int, so fractional seconds cannot be expressed; a null
            // means the field was absent.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"minSamplingThresholdSec", n => { MinSamplingThresholdSec = n.GetIntValue(); } },
                {"samplingIntervalSec", n => { SamplingIntervalSec = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // No range check is made; zero or negative values pass straight through.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("minSamplingThresholdSec", MinSamplingThresholdSec);
            writer.WriteIntValue("samplingIntervalSec", SamplingIntervalSec);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
