using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
namespace GarleVik.KiotaModels.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// Rule request
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentExtensionRuleRequest : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Monitored elements event DTO.(CLICK,INPUT,CUT,COPY,PASTE, SUBMIT, CHANGE)</summary>
        public AgentMonitoredElementsEventDto? MonitoredElementsEvent { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentExtensionRuleRequest"/> and sets the default values.
        /// </summary>
        public AgentExtensionRuleRequest() {
            // Starts with an empty map so fields not declared here are kept across a read and
            // write round trip.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentExtensionRuleRequest CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Rejects a null node even though the returned model does not depend on it.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // No subtype selection takes place, so this class is always the result.
            return new AgentExtensionRuleRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The nested event object is built through its own factory and field table; a JSON
            // null leaves the property null.
            return new Dictionary<string, Action<IParseNode>> {
                {"monitoredElementsEvent", n => { MonitoredElementsEvent = n.GetObjectValue<AgentMonitoredElementsEventDto>(AgentMonitoredElementsEventDto.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Fails fast on a null writer.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The nested event object writes its own fields; when the property is null, the writer
            // decides whether the member appears.
            writer.WriteObjectValue<AgentMonitoredElementsEventDto>("monitoredElementsEvent", MonitoredElementsEvent);
            // Unknown members are appended after the event object.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
