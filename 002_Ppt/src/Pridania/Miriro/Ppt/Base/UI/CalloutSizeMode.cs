/*
 * Lists callout sizing options: none, automatic, or automatic while keeping a minimum.
 */
namespace Pridania.Miriro.Ppt.Base.UI
{
    public enum CalloutSizeMode
    {
        None,
        AutoSize,
        AutoSizeKeepMinimum
    }
}
