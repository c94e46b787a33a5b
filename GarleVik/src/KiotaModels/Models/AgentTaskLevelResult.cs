#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// One result produced by a task-level rule. All three values are free-form strings here;
    /// nothing in this type checks that ResultType or Expression hold meaningful values.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentTaskLevelResult : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The attributeName property</summary>
        public string? AttributeName { get; set; }
        /// <summary>The expression property</summary>
        public string? Expression { get; set; }
        /// <summary>The resultType property</summary>
        public string? ResultType { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentTaskLevelResult"/> and sets the default values.
        /// </summary>
        public AgentTaskLevelResult() {
            // Initialized so unrecognized properties from the server survive a read-then-write
            // round trip.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="AgentTaskLevelResult"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentTaskLevelResult CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Throws on a null node even though the node is otherwise unused; the factory always
            // returns the base type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AgentTaskLevelResult();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each entry assigns a property on this instance, so invoking this on one object and
            // parsing into another would populate the wrong object. Missing JSON keys leave the
            // property null.
            return new Dictionary<string, Action<IParseNode>> {
                {"attributeName", n => { AttributeName = n.GetStringValue(); } },
                {"expression", n => { Expression = n.GetStringValue(); } },
                {"resultType", n => { ResultType = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("attributeName", AttributeName);
            writer.WriteStringValue("expression", Expression);
            writer.WriteStringValue("resultType", ResultType);
            // Extra properties are appended after the three known fields; duplicate names between
            // AdditionalData and known fields are not filtered.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
