#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Wire model for one group of checks. A null Checks list means the field was absent or null in
    /// the payload, which is distinct from an empty list; callers must handle both.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentTaskLevelCheckGroup : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The checks property</summary>
        public List<AgentTaskLevelCheck>? Checks { get; set; }
        /// <summary>The relationInGroup property</summary>
        public string? RelationInGroup { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentTaskLevelCheckGroup"/> and sets the default values.
        /// </summary>
        public AgentTaskLevelCheckGroup() {
            // Always non-null after construction, so unknown JSON properties can be captured
            // during parsing and echoed back by Serialize without null checks.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="AgentTaskLevelCheckGroup"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentTaskLevelCheckGroup CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only validated, never read, because this type has no subtypes; every
            // payload yields a plain AgentTaskLevelCheckGroup.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AgentTaskLevelCheckGroup();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A new dictionary is built per call and each lambda writes into this instance, so the
            // map must not be cached or shared across objects. Keys must match the server's JSON
            // names exactly; an unmatched key lands in AdditionalData instead.
            return new Dictionary<string, Action<IParseNode>> {
                {"checks", n => { Checks = n.GetCollectionOfObjectValues<AgentTaskLevelCheck>(AgentTaskLevelCheck.CreateFromDiscriminatorValue)?.AsList(); } },
                {"relationInGroup", n => { RelationInGroup = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<AgentTaskLevelCheck>("checks", Checks);
            writer.WriteStringValue("relationInGroup", RelationInGroup);
            // Written last so known fields come first; if AdditionalData holds a key that is also
            // a known field, the same name is emitted twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
