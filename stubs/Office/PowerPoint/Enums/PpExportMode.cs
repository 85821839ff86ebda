// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): enum values as PowerPoint gives them.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpExportMode
    {
        ppRelativeToSlide = 1,
        ppClipRelativeToSlide = 2,
        ppScaleToFit = 3,
        ppScaleXY = 4
    }
}
