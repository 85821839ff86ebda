// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PlaceholderFormat
    {
        public PpPlaceholderType Type { get; internal set; } = PpPlaceholderType.ppPlaceholderObject;

        public MsoShapeType ContainedType { get; internal set; } = MsoShapeType.msoAutoShape;

        public string Name { get; set; } = string.Empty;
    }
}
