/*
 * Lists the ways a view name mapping check agent DTO can compare text; serialization reads and
 * writes each choice as its EnumMember string.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for ViewNameMappingCheckAgentDto_checkType
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum ViewNameMappingCheckAgentDto_checkType
    {
        [EnumMember(Value = "EQUALS")]
        EQUALS,
        [EnumMember(Value = "CONTAINS")]
        CONTAINS,
        /// <summary>
        /// REGEX also appears in the result type enum, but the two are distinct types.
        /// </summary>
        [EnumMember(Value = "REGEX")]
        REGEX,
        [EnumMember(Value = "STARTS_WITH")]
        STARTS_WITH,
        [EnumMember(Value = "ENDS_WITH")]
        ENDS_WITH,
    }
}
#pragma warning restore CS0618
