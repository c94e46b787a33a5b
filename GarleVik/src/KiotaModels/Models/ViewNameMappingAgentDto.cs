using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    // Generated view-name mapping rule combining checks and results for one application; CS1591 is
    // suppressed only around the class declaration.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
#pragma warning disable CS1591
    public class ViewNameMappingAgentDto : IAdditionalDataHolder, IParsable 
#pragma warning restore CS1591
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The application property</summary>
        public string Application { get; set; }
        /// <summary>The checks property</summary>
        public List<ViewNameMappingCheckAgentDto> Checks { get; set; }
        /// <summary>The name property</summary>
        public string Name { get; set; }
        /// <summary>The priority property</summary>
        public long? Priority { get; set; }
        /// <summary>The results property</summary>
        public List<ViewNameMappingResultAgentDto> Results { get; set; }
        /// <summary>
        /// Instantiates a new ViewNameMappingAgentDto and sets the default values.
        /// </summary>
        public ViewNameMappingAgentDto()
        {
            // Only AdditionalData is initialised; Checks and Results stay null until the payload
            // supplies them.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ViewNameMappingAgentDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static ViewNameMappingAgentDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // No discriminator is read; nested items are created through their own factories.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new ViewNameMappingAgentDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Priority is a long here, unlike the int priorities on the image pattern models.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"application", n => { Application = n.GetStringValue(); } },
                {"checks", n => { Checks = n.GetCollectionOfObjectValues<ViewNameMappingCheckAgentDto>(ViewNameMappingCheckAgentDto.CreateFromDiscriminatorValue)?.AsList(); } },
                {"name", n => { Name = n.GetStringValue(); } },
                {"priority", n => { Priority = n.GetLongValue(); } },
                {"results", n => { Results = n.GetCollectionOfObjectValues<ViewNameMappingResultAgentDto>(ViewNameMappingResultAgentDto.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // A null Checks or Results list is handed to the writer as null, not as an empty
            // array.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("application", Application);
            writer.WriteCollectionOfObjectValues<ViewNameMappingCheckAgentDto>("checks", Checks);
            writer.WriteStringValue("name", Name);
            writer.WriteLongValue("priority", Priority);
            writer.WriteCollectionOfObjectValues<ViewNameMappingResultAgentDto>("results", Results);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
