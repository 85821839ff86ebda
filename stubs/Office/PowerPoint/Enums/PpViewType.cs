// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpViewType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpViewType
    {
        ppViewSlide = 1,
        ppViewSlideMaster = 2,
        ppViewNotesPage = 3,
        ppViewHandoutMaster = 4,
        ppViewNotesMaster = 5,
        ppViewSlideSorter = 7,
        ppViewNormal = 9,
        ppViewPrintPreview = 10,
        ppViewThumbnails = 11
    }
}
