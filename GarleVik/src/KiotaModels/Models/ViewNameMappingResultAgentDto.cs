using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Generated model for a single result inside a view-name mapping, made up of a result type, an
    /// expression and an attribute key.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ViewNameMappingResultAgentDto : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The expression property</summary>
        public string Expression { get; set; }
        /// <summary>The functionAttributeKey property</summary>
        public string FunctionAttributeKey { get; set; }
        /// <summary>The resultType property</summary>
        public ViewNameMappingResultAgentDto_resultType? ResultType { get; set; }
        /// <summary>
        /// Instantiates a new ViewNameMappingResultAgentDto and sets the default values.
        /// </summary>
        public ViewNameMappingResultAgentDto()
        {
            // AdditionalData is created up front so unknown fields are kept.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ViewNameMappingResultAgentDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static ViewNameMappingResultAgentDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Factory used for each element of the results collection; no subtypes are selected.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new ViewNameMappingResultAgentDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // An unrecognised resultType string yields null rather than throwing.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"expression", n => { Expression = n.GetStringValue(); } },
                {"functionAttributeKey", n => { FunctionAttributeKey = n.GetStringValue(); } },
                {"resultType", n => { ResultType = n.GetEnumValue<ViewNameMappingResultAgentDto_resultType>(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Fields are written in alphabetical order of their JSON names, matching the
            // deserializer keys.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("expression", Expression);
            writer.WriteStringValue("functionAttributeKey", FunctionAttributeKey);
            writer.WriteEnumValue<ViewNameMappingResultAgentDto_resultType>("resultType", ResultType);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
