// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// The fill methods here only record the chosen type and their arguments. Unlike PowerPoint's
    /// FillFormat, this stub has no GradientStops, UserPicture or PresetGradient.
    /// </summary>
    public class FillFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public ColorFormat ForeColor { get; set; } = new ColorFormat();
        public ColorFormat BackColor { get; set; } = new ColorFormat { RGB = 0xFFFFFF };
        public MsoFillType Type { get; private set; } = MsoFillType.msoFillSolid;
        public float Transparency { get; set; }
        public MsoPatternType Pattern { get; private set; } = MsoPatternType.msoPatternMixed;
        public MsoPresetTexture PresetTexture { get; private set; } = MsoPresetTexture.msoPresetTextureMixed;
        public MsoTriState TextureTile { get; set; } = MsoTriState.msoTrue;
        public float TextureOffsetX { get; set; }
        public float TextureOffsetY { get; set; }
        public float TextureHorizontalScale { get; set; } = 1f;
        public float TextureVerticalScale { get; set; } = 1f;
        public MsoTextureAlignment TextureAlignment { get; set; } = MsoTextureAlignment.msoTextureTopLeft;
        public MsoGradientColorType GradientColorType { get; private set; } = MsoGradientColorType.msoGradientColorMixed;
        public float GradientAngle { get; set; }
        public MsoGradientStyle GradientStyle { get; private set; } = MsoGradientStyle.msoGradientMixed;
        public int GradientVariant { get; private set; }
        public float GradientDegree { get; private set; }

        public void Solid()
        {
            Type = MsoFillType.msoFillSolid;
        }

        public void Patterned(MsoPatternType Pattern)
        {
            Type = MsoFillType.msoFillPatterned;
            this.Pattern = Pattern;
        }

        public void PresetTextured(MsoPresetTexture PresetTexture)
        {
            Type = MsoFillType.msoFillTextured;
            this.PresetTexture = PresetTexture;
        }

        public void OneColorGradient(MsoGradientStyle Style, int Variant, float Degree)
        {
            Type = MsoFillType.msoFillGradient;
            GradientColorType = MsoGradientColorType.msoGradientOneColor;
            GradientStyle = Style;
            GradientVariant = Variant;
            GradientDegree = Degree;
        }

        public void TwoColorGradient(MsoGradientStyle Style, int Variant)
        {
            Type = MsoFillType.msoFillGradient;
            GradientColorType = MsoGradientColorType.msoGradientTwoColors;
            GradientStyle = Style;
            GradientVariant = Variant;
        }
    }
}
