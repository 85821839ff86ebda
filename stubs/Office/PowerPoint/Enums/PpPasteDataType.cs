// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpPasteDataType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpPasteDataType
    {
        ppPasteDefault = 0,
        ppPasteBitmap = 1,
        ppPasteEnhancedMetafile = 2,
        ppPasteMetafilePicture = 3,
        ppPasteGIF = 4,
        ppPasteJPG = 5,
        ppPastePNG = 6,
        ppPasteText = 7,
        ppPasteHTML = 8,
        ppPasteRTF = 9,
        ppPasteOLEObject = 10,
        ppPasteShape = 11
    }
}
