/*
 * Chooses whether a callout shows or hides its title bar.
 */
namespace Pridania.Miriro.Ppt.Base.UI
{
    public enum CalloutTitleMode
    {
        HideTitleBar,
        ShowTitleBar
    }
}
