/*
 * Lists when a ribbon item is available: with a presentation, or always.
 */
namespace Pridania.Miriro.Ppt.Base.UI
{
    public enum RibbonItemAvailable
    {
        MustHavePresentation,
        Always
    }
}
