#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// A task-level check made of three strings: a check type, an attribute name and an expression.
    /// This code does not evaluate the expression.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentTaskLevelCheck : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Attribute name that is evaluated.</summary>
        public string AttributeName { get; set; }
        /// <summary>Automation check type.</summary>
        public string CheckType { get; set; }
        /// <summary>Expression that is evaluated.</summary>
        public string Expression { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentTaskLevelCheck"/> and sets the default values.
        /// </summary>
        public AgentTaskLevelCheck()
        {
            // The strings are left null, so a check with no fields set serializes only what the
            // writer emits for nulls.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentTaskLevelCheck"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentTaskLevelCheck CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentTaskLevelCheck();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // All three values are read verbatim as strings. CheckType is not validated against
            // any fixed set of values.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"attributeName", n => { AttributeName = n.GetStringValue(); } },
                {"checkType", n => { CheckType = n.GetStringValue(); } },
                {"expression", n => { Expression = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The fields are written in the order attribute, check type, expression, with extra
            // data after them.
            writer.WriteStringValue("attributeName", AttributeName);
            writer.WriteStringValue("checkType", CheckType);
            writer.WriteStringValue("expression", Expression);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
