// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpViewType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpViewType
    {
        ppViewMixed = -2,
        ppViewSlide = 1,
        ppViewSlideMaster = 2,
        ppViewNotesPage = 3,
        ppViewHandoutMaster = 4,
        ppViewNotesMaster = 5,
        ppViewOutline = 6,
        ppViewSlideSorter = 7,
        ppViewTitleMaster = 8,
        ppViewNormal = 9,
        ppViewPrintPreview = 10,
        ppViewThumbnails = 11,
        ppViewMasterThumbnails = 12
    }
}
