#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Model for a CPU guard alert sent by the agent. The three known fields map one to one to the
    /// JSON keys "content", "hostname" and "userName", and any other keys go to AdditionalData.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentPerformanceGuardAlertDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Alert content (maximum 512 characters).</summary>
        public string Content { get; set; }
        /// <summary>OS hostname.</summary>
        public string Hostname { get; set; }
        /// <summary>OS User name.</summary>
        public string UserName { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentPerformanceGuardAlertDto"/> and sets the default values.
        /// </summary>
        public AgentPerformanceGuardAlertDto()
        {
            // AdditionalData starts out as an empty dictionary so that deserializing unknown keys
            // and WriteAdditionalData both work without a null check.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentPerformanceGuardAlertDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentPerformanceGuardAlertDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is not otherwise read, because this type has no subtypes to pick from. The
            // check only rejects a null node.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentPerformanceGuardAlertDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The keys must match the JSON names exactly, including case. A key that is not listed
            // here is not assigned to a property.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"content", n => { Content = n.GetStringValue(); } },
                {"hostname", n => { Hostname = n.GetStringValue(); } },
                {"userName", n => { UserName = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("content", Content);
            writer.WriteStringValue("hostname", Hostname);
            writer.WriteStringValue("userName", UserName);
            // Extra data is written last, after the known fields. A key in AdditionalData that
            // repeats a known name would be written a second time.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
