#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Model for one recorded user activity. Attributes and PositionRelativeToScreenshot are nested
    /// objects with their own parsers, and every other field is a string, including Timestamp.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentRecordedActivityRequest : IAdditionalDataHolder, IParsable {
        /// <summary>Activity type</summary>
        public string ActivityType { get; set; }
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Application UUID</summary>
        public string ApplicationUuid { get; set; }
        /// <summary>Activity attribute list holds attributes set in the bot's studio, e.g. Text to Type and Url with keys in the form `Text to Type_{attribute UUID}` and `Url_{attribute UUID}`</summary>
        public global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest_attributes Attributes { get; set; }
        /// <summary>Content text, for example, the text typed by the user during a Type activity.</summary>
        public string Content { get; set; }
        /// <summary>Function UUID</summary>
        public string FunctionUuid { get; set; }
        /// <summary>Activity name</summary>
        public string Name { get; set; }
        /// <summary>View name</summary>
        public string OriginalViewName { get; set; }
        /// <summary>The position of the Activity target relative to its screenshot. Usually, the position of mouse cursor.</summary>
        public global::GarleVik.KiotaModels.Models.AgentRecordedActivityScreenshotPositionDto PositionRelativeToScreenshot { get; set; }
        /// <summary>Time of the Activity</summary>
        public string Timestamp { get; set; }
        /// <summary>Url</summary>
        public string Url { get; set; }
        /// <summary>Username</summary>
        public string Username { get; set; }
        /// <summary>Activity UUID</summary>
        public string Uuid { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest"/> and sets the default values.
        /// </summary>
        public AgentRecordedActivityRequest()
        {
            // The constructor sets only AdditionalData. Attributes and
            // PositionRelativeToScreenshot stay null until a payload or the caller fills them in.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The two nested objects are built through their own CreateFromDiscriminatorValue
            // factories. Timestamp is read as a plain string and is not parsed as a date.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"activityType", n => { ActivityType = n.GetStringValue(); } },
                {"applicationUuid", n => { ApplicationUuid = n.GetStringValue(); } },
                {"attributes", n => { Attributes = n.GetObjectValue<global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest_attributes>(global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest_attributes.CreateFromDiscriminatorValue); } },
                {"content", n => { Content = n.GetStringValue(); } },
                {"functionUuid", n => { FunctionUuid = n.GetStringValue(); } },
                {"name", n => { Name = n.GetStringValue(); } },
                {"originalViewName", n => { OriginalViewName = n.GetStringValue(); } },
                {"positionRelativeToScreenshot", n => { PositionRelativeToScreenshot = n.GetObjectValue<global::GarleVik.KiotaModels.Models.AgentRecordedActivityScreenshotPositionDto>(global::GarleVik.KiotaModels.Models.AgentRecordedActivityScreenshotPositionDto.CreateFromDiscriminatorValue); } },
                {"timestamp", n => { Timestamp = n.GetStringValue(); } },
                {"url", n => { Url = n.GetStringValue(); } },
                {"username", n => { Username = n.GetStringValue(); } },
                {"uuid", n => { Uuid = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("activityType", ActivityType);
            writer.WriteStringValue("applicationUuid", ApplicationUuid);
            // A null Attributes or position object is passed to WriteObjectValue as null.
            // Otherwise the nested object serializes its own fields.
            writer.WriteObjectValue<global::GarleVik.KiotaModels.Models.AgentRecordedActivityRequest_attributes>("attributes", Attributes);
            writer.WriteStringValue("content", Content);
            writer.WriteStringValue("functionUuid", FunctionUuid);
            writer.WriteStringValue("name", Name);
            writer.WriteStringValue("originalViewName", OriginalViewName);
            writer.WriteObjectValue<global::GarleVik.KiotaModels.Models.AgentRecordedActivityScreenshotPositionDto>("positionRelativeToScreenshot", PositionRelativeToScreenshot);
            writer.WriteStringValue("timestamp", Timestamp);
            writer.WriteStringValue("url", Url);
            writer.WriteStringValue("username", Username);
            writer.WriteStringValue("uuid", Uuid);
            // Unknown keys captured at read time are written back after the known ones, so a
            // read-then-write round trip keeps them.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
