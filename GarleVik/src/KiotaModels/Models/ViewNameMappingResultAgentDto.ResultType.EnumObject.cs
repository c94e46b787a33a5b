/*
 * Lists the three result kinds a view name mapping result agent DTO can hold, each serialized as
 * its EnumMember string.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for ViewNameMappingResultAgentDto_resultType
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum ViewNameMappingResultAgentDto_resultType
    {
        [EnumMember(Value = "STRING")]
        STRING,
        [EnumMember(Value = "REGEX")]
        REGEX,
        [EnumMember(Value = "ATTRIBUTE_EXPRESSION")]
        ATTRIBUTE_EXPRESSION,
    }
}
#pragma warning restore CS0618
