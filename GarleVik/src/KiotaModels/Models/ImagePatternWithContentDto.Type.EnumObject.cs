/*
 * Holds the same two wire strings as the image pattern group enum but is a separate type, so
 * values must be converted between them.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for ImagePatternWithContentDto_type
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum ImagePatternWithContentDto_type
    {
        [EnumMember(Value = "MOUSE")]
        MOUSE,
        [EnumMember(Value = "WINDOW")]
        WINDOW,
    }
}
#pragma warning restore CS0618
