/*
 * Lists the two conditions under which a pane is available.
 */
namespace Pridania.Miriro.Ppt.Base.Panes
{
    public enum PaneAvaliable
    {
        MustHavePresentation,
        Always
    }
}
