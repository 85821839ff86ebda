// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpShapeFormat, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpShapeFormat
    {
        ppShapeFormatGIF = 0,
        ppShapeFormatPNG = 2
    }
}
