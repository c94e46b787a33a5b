/*
 * Names the two pattern types an image pattern group DTO supports, mouse and window, each bound by
 * EnumMember to its wire string.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Enum for ImagePatternGroupDto_patternType
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum ImagePatternGroupDto_patternType
    {
        [EnumMember(Value = "MOUSE")]
        MOUSE,
        [EnumMember(Value = "WINDOW")]
        WINDOW,
    }
}
#pragma warning restore CS0618
