// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShadowFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
        public ColorFormat ForeColor { get; set; } = new ColorFormat();
        public float Blur { get; set; }
        public float Size { get; set; } = 100f;
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float Transparency { get; set; }
        public MsoTriState Obscured { get; set; } = MsoTriState.msoFalse;
        public MsoTriState RotateWithShape { get; set; } = MsoTriState.msoFalse;
        public MsoShadowStyle Style { get; set; } = MsoShadowStyle.msoShadowStyleOuterShadow;
        public MsoShadowType Type { get; set; } = MsoShadowType.msoShadowMixed;
    }
}
