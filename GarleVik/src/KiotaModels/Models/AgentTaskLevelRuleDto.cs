#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Top-level rule: a set of check groups combined by RelationBetweenGroups, each group
    /// combining its own checks by RelationInGroup, plus the results to apply. Uuids stay strings
    /// here, unlike the Guid-typed ids in the anonymization models, so no format check happens on
    /// parse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentTaskLevelRuleDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The applicationUuid property</summary>
        public string? ApplicationUuid { get; set; }
        /// <summary>The checkGroups property</summary>
        public List<AgentTaskLevelCheckGroup>? CheckGroups { get; set; }
        /// <summary>The relationBetweenGroups property</summary>
        public string? RelationBetweenGroups { get; set; }
        /// <summary>The results property</summary>
        public List<AgentTaskLevelResult>? Results { get; set; }
        /// <summary>The uuid property</summary>
        public string? Uuid { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentTaskLevelRuleDto"/> and sets the default values.
        /// </summary>
        public AgentTaskLevelRuleDto() {
            // Never null after construction; parsing adds unknown properties here rather than
            // failing.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="AgentTaskLevelRuleDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentTaskLevelRuleDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // No discriminator is read; nested groups and results are likewise created through
            // their own factories.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AgentTaskLevelRuleDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Collections are copied into List via AsList; a null or absent array leaves the
            // property null rather than empty. The order of entries here does not affect parsing,
            // which is keyed by name.
            return new Dictionary<string, Action<IParseNode>> {
                {"applicationUuid", n => { ApplicationUuid = n.GetStringValue(); } },
                {"checkGroups", n => { CheckGroups = n.GetCollectionOfObjectValues<AgentTaskLevelCheckGroup>(AgentTaskLevelCheckGroup.CreateFromDiscriminatorValue)?.AsList(); } },
                {"relationBetweenGroups", n => { RelationBetweenGroups = n.GetStringValue(); } },
                {"results", n => { Results = n.GetCollectionOfObjectValues<AgentTaskLevelResult>(AgentTaskLevelResult.CreateFromDiscriminatorValue)?.AsList(); } },
                {"uuid", n => { Uuid = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("applicationUuid", ApplicationUuid);
            writer.WriteCollectionOfObjectValues<AgentTaskLevelCheckGroup>("checkGroups", CheckGroups);
            writer.WriteStringValue("relationBetweenGroups", RelationBetweenGroups);
            writer.WriteCollectionOfObjectValues<AgentTaskLevelResult>("results", Results);
            writer.WriteStringValue("uuid", Uuid);
            // Null properties are passed to the writer as-is; whether they are omitted or written
            // as null is decided by the writer, not this model.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
