using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
namespace GarleVik.KiotaModels.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// Agent installer DTO
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentInstallerDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The checksum property</summary>
        public string? Checksum { get; set; }
        /// <summary>The downloadUrl property</summary>
        public string? DownloadUrl { get; set; }
        /// <summary>The name property</summary>
        public string? Name { get; set; }
        /// <summary>The version property</summary>
        public string? Version { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentInstallerDto"/> and sets the default values.
        /// </summary>
        public AgentInstallerDto() {
            // The empty map collects unknown installer fields so a read and write round trip keeps
            // them.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentInstallerDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // A null node is rejected; otherwise it plays no part in building the object.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // No subtypes exist, so this class is always produced.
            return new AgentInstallerDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Checksum, URL, name and version are all read as raw strings; nothing here parses the
            // URL or checks the checksum format.
            return new Dictionary<string, Action<IParseNode>> {
                {"checksum", n => { Checksum = n.GetStringValue(); } },
                {"downloadUrl", n => { DownloadUrl = n.GetStringValue(); } },
                {"name", n => { Name = n.GetStringValue(); } },
                {"version", n => { Version = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before output begins.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Strings are written unchanged, and null values go to the writer as null.
            writer.WriteStringValue("checksum", Checksum);
            writer.WriteStringValue("downloadUrl", DownloadUrl);
            writer.WriteStringValue("name", Name);
            writer.WriteStringValue("version", Version);
            // Unknown installer members are appended after the four known fields.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
