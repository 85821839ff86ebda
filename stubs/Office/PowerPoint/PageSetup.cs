// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class PageSetup
    {
        public float SlideWidth { get; set; } = 960f;

        public float SlideHeight { get; set; } = 540f;

        public int FirstSlideNumber { get; set; } = 1;
    }
}
