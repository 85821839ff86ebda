/*
 * Base ribbon handler that reacts to both slide-selection and window-selection change
 * notifications by invalidating its control through OnInvalidateControl; subclasses supply the
 * actual ribbon state.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.UI;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public abstract class SelectionChangedHandler : Handler, INotifyWindowSelectionChanged,
        INotifySlideSelectionChanged
    {
        protected SelectionChangedHandler()
        {
        }

        void INotifySlideSelectionChanged.SlideSelectionChanged()
        {
            OnInvalidateControl();
        }

        void INotifyWindowSelectionChanged.WindowSelectionChanged()
        {
            OnInvalidateControl();
        }
    }
}
