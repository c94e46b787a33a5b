using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
namespace GarleVik.KiotaModels.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// Rule response
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentExtensionRuleResponse : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The hashCode property</summary>
        public int? HashCode { get; set; }
        /// <summary>Monitored elements event DTO.(CLICK,INPUT,CUT,COPY,PASTE, SUBMIT, CHANGE)</summary>
        public AgentMonitoredElementsEventDto? MonitoredElementsEvent { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentExtensionRuleResponse"/> and sets the default values.
        /// </summary>
        public AgentExtensionRuleResponse() {
            // The empty map holds unrecognised response fields so they are not lost when the model
            // is written out again.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentExtensionRuleResponse CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Only a null check; the node is not inspected for a type discriminator.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // Always this class, because no derived response types are chosen here.
            return new AgentExtensionRuleResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // hashCode is read as a nullable int, so its absence gives null rather than 0.
            return new Dictionary<string, Action<IParseNode>> {
                {"hashCode", n => { HashCode = n.GetIntValue(); } },
                {"monitoredElementsEvent", n => { MonitoredElementsEvent = n.GetObjectValue<AgentMonitoredElementsEventDto>(AgentMonitoredElementsEventDto.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Throws on a null writer before any member is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // A null HashCode is passed to the writer unchanged rather than being written as 0.
            writer.WriteIntValue("hashCode", HashCode);
            writer.WriteObjectValue<AgentMonitoredElementsEventDto>("monitoredElementsEvent", MonitoredElementsEvent);
            // Extra data goes last; keeping this order puts known members first in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
