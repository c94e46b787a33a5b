using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Generated model for a single check inside a view-name mapping, made up of a check type, an
    /// expression and an attribute key.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ViewNameMappingCheckAgentDto : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The checkType property</summary>
        public ViewNameMappingCheckAgentDto_checkType? CheckType { get; set; }
        /// <summary>The expression property</summary>
        public string Expression { get; set; }
        /// <summary>The functionAttributeKey property</summary>
        public string FunctionAttributeKey { get; set; }
        /// <summary>
        /// Instantiates a new ViewNameMappingCheckAgentDto and sets the default values.
        /// </summary>
        public ViewNameMappingCheckAgentDto()
        {
            // AdditionalData is non-null from construction so unknown fields can be stored.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ViewNameMappingCheckAgentDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static ViewNameMappingCheckAgentDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Always yields this class, as its factory is called for each element of the checks
            // collection.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new ViewNameMappingCheckAgentDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // An enum string that does not match a member of
            // ViewNameMappingCheckAgentDto_checkType yields null in CheckType.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"checkType", n => { CheckType = n.GetEnumValue<ViewNameMappingCheckAgentDto_checkType>(); } },
                {"expression", n => { Expression = n.GetStringValue(); } },
                {"functionAttributeKey", n => { FunctionAttributeKey = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // The expression is written verbatim; it is not parsed or validated in this model.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteEnumValue<ViewNameMappingCheckAgentDto_checkType>("checkType", CheckType);
            writer.WriteStringValue("expression", Expression);
            writer.WriteStringValue("functionAttributeKey", FunctionAttributeKey);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
