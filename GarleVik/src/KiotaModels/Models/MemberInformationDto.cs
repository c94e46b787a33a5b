using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Generated model carrying agent, member and parent identifiers together with the
    /// privacy-notice acknowledgement flag.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class MemberInformationDto : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The agentUuid property</summary>
        public Guid? AgentUuid { get; set; }
        /// <summary>The memberUuid property</summary>
        public Guid? MemberUuid { get; set; }
        /// <summary>The parentUuid property</summary>
        public Guid? ParentUuid { get; set; }
        /// <summary>The privacyNoticeAcknowledged property</summary>
        public bool? PrivacyNoticeAcknowledged { get; set; }
        /// <summary>
        /// Instantiates a new MemberInformationDto and sets the default values.
        /// </summary>
        public MemberInformationDto()
        {
            // AdditionalData starts empty and non-null so unknown fields can be kept.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="MemberInformationDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static MemberInformationDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The parse node is only null-checked; no subtype selection takes place.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new MemberInformationDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // All three identifiers are parsed as Guid; text that is not a GUID gives a null
            // property here rather than a string.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"agentUuid", n => { AgentUuid = n.GetGuidValue(); } },
                {"memberUuid", n => { MemberUuid = n.GetGuidValue(); } },
                {"parentUuid", n => { ParentUuid = n.GetGuidValue(); } },
                {"privacyNoticeAcknowledged", n => { PrivacyNoticeAcknowledged = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // The flag is nullable, so null (absent) stays distinct from false on the way back
            // out.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteGuidValue("agentUuid", AgentUuid);
            writer.WriteGuidValue("memberUuid", MemberUuid);
            writer.WriteGuidValue("parentUuid", ParentUuid);
            writer.WriteBoolValue("privacyNoticeAcknowledged", PrivacyNoticeAcknowledged);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
