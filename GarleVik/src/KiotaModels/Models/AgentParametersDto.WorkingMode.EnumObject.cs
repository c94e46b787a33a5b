/*
 * Lists the working modes an agent parameters DTO can name. Serialization uses each EnumMember
 * string, so the later members can carry Pascal-case names while the wire keeps upper-case
 * underscored text.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for AgentParametersDto_workingMode
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum AgentParametersDto_workingMode
    {
        [EnumMember(Value = "NORMAL")]
        NORMAL,
        [EnumMember(Value = "DISABLED")]
        DISABLED,
        [EnumMember(Value = "TRACE")]
        TRACE,
        [EnumMember(Value = "HMONLY")]
        HMONLY,
        [EnumMember(Value = "USER_MONITORING")]
        USER_MONITORING,
        [EnumMember(Value = "BROWSER_EXTENSION")]
        BROWSER_EXTENSION,
        [EnumMember(Value = "EXPLORATORY")]
        EXPLORATORY,
        /// <summary>
        /// Here the member name differs from its wire string: renaming the member leaves the
        /// serialized text unchanged, while editing Value changes what is written and read.
        /// </summary>
        [EnumMember(Value = "CLIENT_AGENT_MODE")]
        ClientAgentMode,
        [EnumMember(Value = "VIDEO_SURVEILLANCE")]
        VideoSurvElance,
        [EnumMember(Value = "ROO_MONITORING")]
        RooMonitoring,
        [EnumMember(Value = "DISCONNECTED")]
        Disconnected,
        [EnumMember(Value = "UPGRADING")]
        Upgrading,
    }
}
#pragma warning restore CS0618
