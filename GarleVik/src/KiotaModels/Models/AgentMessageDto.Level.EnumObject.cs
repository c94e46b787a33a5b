/*
 * Lists the severity levels of an agent message DTO, each mapped by EnumMember to its exact
 * upper-case wire string for serialization.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for AgentMessageDto_level
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum AgentMessageDto_level
    {
        [EnumMember(Value = "INFO")]
        INFO,
        [EnumMember(Value = "WARN")]
        WARN,
        [EnumMember(Value = "ERROR")]
        ERROR,
    }
}
#pragma warning restore CS0618
