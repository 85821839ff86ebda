/*
 * Property-name keys that the Office format models store reflection, ruler, shadow and soft-edge
 * values under. Several constants have the same text, such as Blur, Size, Transparency and Type,
 * so a key is only unique within one model's stored values.
 */
namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Names under which the Office format models keep the values of the Office properties.
    /// </summary>
    public static class OfficeProperties
    {
        /// <summary>
        /// The prefix only groups the constants by model. The value is the plain property name the
        /// model stores under.
        /// </summary>
        public const string ReflectionFormatBlur = "Blur";
        public const string ReflectionFormatOffset = "Offset";
        public const string ReflectionFormatSize = "Size";
        public const string ReflectionFormatTransparency = "Transparency";
        public const string ReflectionFormatType = "Type";
        /// <summary>
        /// Names for the ruler's Levels value and for the Count, FirstMargin and LeftMargin entries
        /// of its levels.
        /// </summary>
        public const string Ruler2Levels = "Levels";
        public const string RulerLevels2Count = "Count";
        public const string RulerLevels2FirstMargin = "FirstMargin";
        public const string RulerLevels2LeftMargin = "LeftMargin";
        /// <summary>
        /// Shadow keys share their text with the reflection keys where the property names match.
        /// </summary>
        public const string ShadowFormatBlur = "Blur";
        public const string ShadowFormatForeColor = "ForeColor";
        public const string ShadowFormatObscured = "Obscured";
        public const string ShadowFormatOffsetX = "OffsetX";
        public const string ShadowFormatOffsetY = "OffsetY";
        public const string ShadowFormatRotateWithShape = "RotateWithShape";
        public const string ShadowFormatSize = "Size";
        public const string ShadowFormatStyle = "Style";
        public const string ShadowFormatTransparency = "Transparency";
        public const string ShadowFormatType = "Type";
        public const string ShadowFormatVisible = "Visible";
        public const string SoftEdgeFormatRadius = "Radius";
    }
}
