#pragma warning disable CS0618
using GarleVik.KiotaModels;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// One anonymization rule. Uuid and application ids are parsed as Guid, so malformed ids fail
    /// at parse time rather than later. Enum-typed fields accept only values defined in their enum
    /// types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AnonymizationRuleConfigDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The applyToAllNeutral property</summary>
        public bool? ApplyToAllNeutral { get; set; }
        /// <summary>The applyToAllProductive property</summary>
        public bool? ApplyToAllProductive { get; set; }
        /// <summary>The applyToApplications property</summary>
        public List<Guid?>? ApplyToApplications { get; set; }
        /// <summary>The bannedWordsDictionary property</summary>
        public string? BannedWordsDictionary { get; set; }
        /// <summary>The maskingType property</summary>
        public AnonymizationRuleConfigDto_maskingType? MaskingType { get; set; }
        /// <summary>The priorityNumber property</summary>
        public int? PriorityNumber { get; set; }
        /// <summary>The regex property</summary>
        public string? Regex { get; set; }
        /// <summary>The scope property</summary>
        public List<AnonymizationRuleConfigDto_scope?>? Scope { get; set; }
        /// <summary>The uuid property</summary>
        public Guid? Uuid { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AnonymizationRuleConfigDto"/> and sets the default values.
        /// </summary>
        public AnonymizationRuleConfigDto() {
            // Holds properties not modeled here so they are preserved on re-serialization.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="AnonymizationRuleConfigDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AnonymizationRuleConfigDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Throws on a null node; the rule type is never selected by discriminator.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AnonymizationRuleConfigDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Scope elements and ApplyToApplications elements are nullable, so a parsed list may
            // contain null entries that consumers must skip. PriorityNumber is nullable; absence
            // is not the same as zero.
            return new Dictionary<string, Action<IParseNode>> {
                {"applyToAllNeutral", n => { ApplyToAllNeutral = n.GetBoolValue(); } },
                {"applyToAllProductive", n => { ApplyToAllProductive = n.GetBoolValue(); } },
                {"applyToApplications", n => { ApplyToApplications = n.GetCollectionOfPrimitiveValues<Guid?>()?.AsList(); } },
                {"bannedWordsDictionary", n => { BannedWordsDictionary = n.GetStringValue(); } },
                {"maskingType", n => { MaskingType = n.GetEnumValue<AnonymizationRuleConfigDto_maskingType>(); } },
                {"priorityNumber", n => { PriorityNumber = n.GetIntValue(); } },
                {"regex", n => { Regex = n.GetStringValue(); } },
                {"scope", n => { Scope = n.GetCollectionOfEnumValues<AnonymizationRuleConfigDto_scope>()?.AsList(); } },
                {"uuid", n => { Uuid = n.GetGuidValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteBoolValue("applyToAllNeutral", ApplyToAllNeutral);
            writer.WriteBoolValue("applyToAllProductive", ApplyToAllProductive);
            writer.WriteCollectionOfPrimitiveValues<Guid?>("applyToApplications", ApplyToApplications);
            writer.WriteStringValue("bannedWordsDictionary", BannedWordsDictionary);
            // A null MaskingType is passed through; the writer decides whether to omit it.
            writer.WriteEnumValue<AnonymizationRuleConfigDto_maskingType>("maskingType", MaskingType);
            writer.WriteIntValue("priorityNumber", PriorityNumber);
            writer.WriteStringValue("regex", Regex);
            // The enum collection is written as-is, including any null elements the list contains.
            writer.WriteCollectionOfEnumValues<AnonymizationRuleConfigDto_scope>("scope", Scope);
            writer.WriteGuidValue("uuid", Uuid);
            // Appended after all nine known fields.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
