// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpActionType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpActionType
    {
        ppActionMixed = -2,
        ppActionNone = 0,
        ppActionNextSlide = 1,
        ppActionPreviousSlide = 2,
        ppActionFirstSlide = 3,
        ppActionLastSlide = 4,
        ppActionLastSlideViewed = 5,
        ppActionEndShow = 6,
        ppActionHyperlink = 7,
        ppActionRunMacro = 8,
        ppActionRunProgram = 9,
        ppActionNamedSlideShow = 10,
        ppActionOLEVerb = 11,
        ppActionPlay = 12
    }
}
