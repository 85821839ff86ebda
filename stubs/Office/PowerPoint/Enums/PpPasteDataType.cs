// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpPasteDataType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpPasteDataType
    {
        ppPasteDefault = 0,
        ppPasteEnhancedMetafile = 2,
        ppPastePNG = 6,
        ppPasteShape = 11
    }
}
