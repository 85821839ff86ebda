// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class LineFormat
    {
        /// <summary>
        /// Each property only keeps the last value set, starting from fixed values; Office reads
        /// these from the shape's actual line and redraws the line when they change.
        /// </summary>
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public ColorFormat ForeColor { get; set; } = new ColorFormat();
        public ColorFormat BackColor { get; set; } = new ColorFormat { RGB = 0xFFFFFF };
        public float Weight { get; set; } = 0.75f;
        public float Transparency { get; set; }
        public MsoLineDashStyle DashStyle { get; set; } = MsoLineDashStyle.msoLineSolid;
        public MsoLineStyle Style { get; set; } = MsoLineStyle.msoLineSingle;
        public MsoPatternType Pattern { get; set; } = MsoPatternType.msoPatternMixed;
        public MsoTriState InsetPen { get; set; } = MsoTriState.msoFalse;
        public MsoArrowheadLength BeginArrowheadLength { get; set; } = MsoArrowheadLength.msoArrowheadLengthMedium;
        public MsoArrowheadStyle BeginArrowheadStyle { get; set; } = MsoArrowheadStyle.msoArrowheadNone;
        public MsoArrowheadWidth BeginArrowheadWidth { get; set; } = MsoArrowheadWidth.msoArrowheadWidthMedium;
        public MsoArrowheadLength EndArrowheadLength { get; set; } = MsoArrowheadLength.msoArrowheadLengthMedium;
        public MsoArrowheadStyle EndArrowheadStyle { get; set; } = MsoArrowheadStyle.msoArrowheadNone;
        public MsoArrowheadWidth EndArrowheadWidth { get; set; } = MsoArrowheadWidth.msoArrowheadWidthMedium;
    }
}
