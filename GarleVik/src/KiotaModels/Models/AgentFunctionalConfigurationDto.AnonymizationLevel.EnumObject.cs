#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for AgentFunctionalConfigurationDto_anonymizationLevel
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum AgentFunctionalConfigurationDto_anonymizationLevel
    {
        [EnumMember(Value = "NONE")]
        NONE,
        [EnumMember(Value = "PARTIAL")]
        PARTIAL,
        [EnumMember(Value = "FULL")]
        FULL,
    }
}
#pragma warning restore CS0618
