#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for AnonymizationRuleConfigDto_maskingType
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum AnonymizationRuleConfigDto_maskingType
    {
        /// <summary>
        /// Serialized by the EnumMember value, so the member name and the string must change
        /// together with the server contract.
        /// </summary>
        [EnumMember(Value = "HASHING_ONE_WAY")]
        HASHING_ONE_WAY,
        [EnumMember(Value = "HASHING_ONE_WAY_DYNAMIC")]
        HASHING_ONE_WAY_DYNAMIC,
        [EnumMember(Value = "REMOVE_DATA_SAMPLE")]
        REMOVE_DATA_SAMPLE,
    }
}
#pragma warning restore CS0618
