// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): enum values as PowerPoint gives them.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpExportMode
    {
        ppRelativeToSlide = 1
    }
}
