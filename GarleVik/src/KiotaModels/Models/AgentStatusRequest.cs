#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Status report from the agent, containing its version, user and running extensions. Each
    /// extension serializes itself.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentStatusRequest : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Agent version string.</summary>
        public string AgentVersion { get; set; }
        /// <summary>Running extension list.</summary>
        public List<global::GarleVik.KiotaModels.Models.AgentExtensionRequest> Extensions { get; set; }
        /// <summary>Username with domain (if any).</summary>
        public string UserName { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentStatusRequest"/> and sets the default values.
        /// </summary>
        public AgentStatusRequest()
        {
            // Extensions starts out as null, and the writer receives that null if it is never set.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentStatusRequest"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentStatusRequest CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentStatusRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Each element of the extensions array is built by
            // AgentExtensionRequest.CreateFromDiscriminatorValue. A missing array leaves the
            // property null.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"agentVersion", n => { AgentVersion = n.GetStringValue(); } },
                {"extensions", n => { Extensions = n.GetCollectionOfObjectValues<global::GarleVik.KiotaModels.Models.AgentExtensionRequest>(global::GarleVik.KiotaModels.Models.AgentExtensionRequest.CreateFromDiscriminatorValue)?.AsList(); } },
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
            writer.WriteStringValue("agentVersion", AgentVersion);
            // The extensions are written in list order as an array of objects.
            writer.WriteCollectionOfObjectValues<global::GarleVik.KiotaModels.Models.AgentExtensionRequest>("extensions", Extensions);
            writer.WriteStringValue("userName", UserName);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
