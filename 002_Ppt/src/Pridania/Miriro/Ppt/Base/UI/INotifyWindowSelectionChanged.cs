/*
 * Callback interface for being told that the window selection changed.
 */
namespace Pridania.Miriro.Ppt.Base.UI
{
    public interface INotifyWindowSelectionChanged
    {
        void WindowSelectionChanged();
    }
}
