/*
 * Lists the log levels an agent parameters DTO accepts; serialization reads and writes the
 * EnumMember strings, not the member names or their numbers.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for AgentParametersDto_logLevel
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum AgentParametersDto_logLevel
    {
        [EnumMember(Value = "DEBUG")]
        DEBUG,
        [EnumMember(Value = "INFO")]
        INFO,
        [EnumMember(Value = "WARN")]
        WARN,
        [EnumMember(Value = "ERROR")]
        ERROR,
    }
}
#pragma warning restore CS0618
