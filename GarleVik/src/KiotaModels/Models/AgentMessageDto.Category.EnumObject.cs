/*
 * Defines the categories an agent message DTO can carry; EnumMember binds each member to the exact
 * string written and read during serialization.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for AgentMessageDto_category
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum AgentMessageDto_category
    {
        /// <summary>
        /// Here the member name and its wire string match.
        /// </summary>
        [EnumMember(Value = "SNOOZE")]
        SNOOZE,
        [EnumMember(Value = "TIME_UN_SYNC")]
        TIME_UN_SYNC,
        [EnumMember(Value = "RESTART")]
        RESTART,
        [EnumMember(Value = "DB_CORRUPTED")]
        DB_CORRUPTED,
    }
}
#pragma warning restore CS0618
