// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): the application events the add-in subscribes to.
namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);

    public delegate void EApplication_SlideSelectionChangedEventHandler(SlideRange SldRange);

    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);

    public delegate void EApplication_WindowDeactivateEventHandler(Presentation Pres, DocumentWindow Wn);

    public delegate void EApplication_NewPresentationEventHandler(Presentation Pres);

    public delegate void EApplication_AfterPresentationOpenEventHandler(Presentation Pres);

    public delegate void EApplication_PresentationNewSlideEventHandler(Slide Sld);

    public delegate void EApplication_PresentationBeforeCloseEventHandler(Presentation Pres, ref bool Cancel);

    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);

    public delegate void EApplication_PresentationCloseFinalEventHandler(Presentation Pres);
}
