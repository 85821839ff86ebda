// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Font
    {
        public ColorFormat Color { get; } = new ColorFormat();

        public string Name { get; set; } = "Calibri";

        public float Size { get; set; } = 18f;

        public MsoTriState Bold { get; set; } = MsoTriState.msoFalse;

        public MsoTriState Italic { get; set; } = MsoTriState.msoFalse;

        public MsoTriState Underline { get; set; } = MsoTriState.msoFalse;
    }
}
