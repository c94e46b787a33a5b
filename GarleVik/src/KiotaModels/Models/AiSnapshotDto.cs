#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Timestamped snapshot text. Date keeps its offset, so two snapshots at the same instant but
    /// in different zones compare unequal as DateTimeOffset values only if compared by offset-aware
    /// fields.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AiSnapshotDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The date property</summary>
        public DateTimeOffset? Date { get; set; }
        /// <summary>The notificationSnapshot property</summary>
        public string? NotificationSnapshot { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AiSnapshotDto"/> and sets the default values.
        /// </summary>
        public AiSnapshotDto() {
            // Ensures AdditionalData is usable before any parsing occurs.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="AiSnapshotDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AiSnapshotDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Validates the node and returns a fresh instance; there are no derived snapshot
            // types.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AiSnapshotDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A date string the parse node cannot read as DateTimeOffset is handled by the node
            // implementation, not here.
            return new Dictionary<string, Action<IParseNode>> {
                {"date", n => { Date = n.GetDateTimeOffsetValue(); } },
                {"notificationSnapshot", n => { NotificationSnapshot = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteDateTimeOffsetValue("date", Date);
            writer.WriteStringValue("notificationSnapshot", NotificationSnapshot);
            // Unknown properties read earlier are written back after the known ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
