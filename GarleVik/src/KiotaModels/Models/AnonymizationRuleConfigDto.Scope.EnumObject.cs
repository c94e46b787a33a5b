/*
 * Lists the eight scopes an anonymization rule config DTO can target, each tied by EnumMember to
 * its wire string for serialization.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for AnonymizationRuleConfigDto_scope
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum AnonymizationRuleConfigDto_scope
    {
        [EnumMember(Value = "APPLICATIONS")]
        APPLICATIONS,
        [EnumMember(Value = "VIEW_NAME")]
        VIEW_NAME,
        [EnumMember(Value = "URL")]
        URL,
        [EnumMember(Value = "OCR")]
        OCR,
        [EnumMember(Value = "CONTENT")]
        CONTENT,
        [EnumMember(Value = "TASK_LEVEL_DATA")]
        TASK_LEVEL_DATA,
        [EnumMember(Value = "RECORDINGS")]
        RECORDINGS,
        /// <summary>
        /// Any added member needs its own EnumMember Value so that it serializes with a fixed
        /// string like those above.
        /// </summary>
        [EnumMember(Value = "SCREENSHOTS")]
        SCREENSHOTS,
    }
}
#pragma warning restore CS0618
