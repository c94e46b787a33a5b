#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// One recording rule. ApplicationList selects processes by GUID, and RecordStart and RecordEnd
    /// are title patterns used when that list is null or empty.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentScheduleRecordingDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Used to identify processes that should be recorded. The process can launch multiple Windows. If this property is not set or is empty, recorders use Start Record string setting instead.</summary>
        public List<Guid?> ApplicationList { get; set; }
        /// <summary>Used to stop recording. If it is not a valid regular expression, it is used a direct match with the Window title</summary>
        public string RecordEnd { get; set; }
        /// <summary>Used to start recording. In default configuration this is a regular expression, but Kypi can override this implementation. If it is not a valid regular expression, it is used a direct match with the Window title</summary>
        public string RecordStart { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentScheduleRecordingDto"/> and sets the default values.
        /// </summary>
        public AgentScheduleRecordingDto()
        {
            // ApplicationList is left null rather than set to an empty list, and per its comment
            // both states fall back to RecordStart.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentScheduleRecordingDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentScheduleRecordingDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentScheduleRecordingDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // A null collection stays null, because ?.AsList() is skipped when there is no array.
            // Each element is a nullable Guid, so a null entry inside the array is kept.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"applicationList", n => { ApplicationList = n.GetCollectionOfPrimitiveValues<Guid?>()?.AsList(); } },
                {"recordEnd", n => { RecordEnd = n.GetStringValue(); } },
                {"recordStart", n => { RecordStart = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The list is written as an array of primitive GUID values. A null list is passed
            // through to the writer unchanged.
            writer.WriteCollectionOfPrimitiveValues<Guid?>("applicationList", ApplicationList);
            writer.WriteStringValue("recordEnd", RecordEnd);
            writer.WriteStringValue("recordStart", RecordStart);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
