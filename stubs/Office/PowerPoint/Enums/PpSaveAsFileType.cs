// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpSaveAsFileType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsDefault = 11,
        ppSaveAsPDF = 32
    }
}
