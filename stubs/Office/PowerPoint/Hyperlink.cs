// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Hyperlink
    {
        public string Address { get; set; } = string.Empty;

        public string SubAddress { get; set; } = string.Empty;

        public string EmailSubject { get; set; } = string.Empty;

        public string ScreenTip { get; set; } = string.Empty;

        public string TextToDisplay { get; set; } = string.Empty;

        public MsoHyperlinkType Type { get; internal set; } = MsoHyperlinkType.msoHyperlinkShape;
    }
}
