// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpSaveAsFileType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1,
        ppSaveAsTemplate = 5,
        ppSaveAsRTF = 6,
        ppSaveAsShow = 7,
        ppSaveAsAddIn = 8,
        ppSaveAsDefault = 11,
        ppSaveAsPNG = 18,
        ppSaveAsOpenXMLPresentation = 24,
        ppSaveAsOpenXMLTemplate = 26,
        ppSaveAsPDF = 32
    }
}
