// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Guide
    {
        public Application Application { get; }

        public PpGuideOrientation Orientation { get; }

        public float Position { get; }
    }
}
