#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// The X and Y coordinates are carried as strings, not as numbers. Per the property comments
    /// they hold fractions from 0 to 1, so a point 200 px into an 800 px wide shot has X of 0.25.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentRecordedActivityScreenshotPositionDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The relative position is represented as floating-point values between 0 and 1 inclusive, because the rectangle width and height used to calculated this value is also floating-point.</summary>
        public string X { get; set; }
        /// <summary>The relative position is represented as floating-point values between 0 and 1 inclusive, because the rectangle width and height used to calculated this value is also floating-point.</summary>
        public string Y { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentRecordedActivityScreenshotPositionDto"/> and sets the default values.
        /// </summary>
        public AgentRecordedActivityScreenshotPositionDto()
        {
            // The constructor sets no defaults for X or Y, so they remain null until they are read
            // or assigned.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentRecordedActivityScreenshotPositionDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentRecordedActivityScreenshotPositionDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentRecordedActivityScreenshotPositionDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The values are read with GetStringValue, so a bare JSON number here is not converted
            // to text by this code.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"x", n => { X = n.GetStringValue(); } },
                {"y", n => { Y = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The coordinates are written as strings in the same form they were read, so a
            // consumer has to parse them itself.
            writer.WriteStringValue("x", X);
            writer.WriteStringValue("y", Y);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
