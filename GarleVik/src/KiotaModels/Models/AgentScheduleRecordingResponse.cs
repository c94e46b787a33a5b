#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// The schedule as sent by the server, made up of a hash and a list of recording rules. Per the
    /// HashCode comment, an unchanged hash lets the agent skip downloading the schedule again.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentScheduleRecordingResponse : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Hash of the schedule, so that the agent can avoid downloading it again when there are no changes.</summary>
        public int? HashCode { get; set; }
        /// <summary>Recording schedule settings.</summary>
        public List<global::GarleVik.KiotaModels.Models.AgentScheduleRecordingDto> TaskMiningRecordElements { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentScheduleRecordingResponse"/> and sets the default values.
        /// </summary>
        public AgentScheduleRecordingResponse()
        {
            // TaskMiningRecordElements starts out as null, which is different from an empty
            // schedule.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentScheduleRecordingResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentScheduleRecordingResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentScheduleRecordingResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // HashCode is a 32-bit integer. Each list element is parsed with
            // AgentScheduleRecordingDto's factory, and a missing array leaves the property null.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
                {"taskMiningRecordElements", n => { TaskMiningRecordElements = n.GetCollectionOfObjectValues<global::GarleVik.KiotaModels.Models.AgentScheduleRecordingDto>(global::GarleVik.KiotaModels.Models.AgentScheduleRecordingDto.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("hashCode", HashCode);
            // The elements are serialized in list order, each one by its own Serialize method.
            writer.WriteCollectionOfObjectValues<global::GarleVik.KiotaModels.Models.AgentScheduleRecordingDto>("taskMiningRecordElements", TaskMiningRecordElements);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
