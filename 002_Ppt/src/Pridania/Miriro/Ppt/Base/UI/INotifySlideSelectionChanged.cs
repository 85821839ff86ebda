/*
 * Callback interface for being told that the slide selection changed.
 */
namespace Pridania.Miriro.Ppt.Base.UI
{
    public interface INotifySlideSelectionChanged
    {
        void SlideSelectionChanged();
    }
}
