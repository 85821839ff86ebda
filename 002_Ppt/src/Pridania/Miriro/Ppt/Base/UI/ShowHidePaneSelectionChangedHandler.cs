/*
 * Combines the pane toggle of ShowHidePaneHandler with selection awareness: slide-selection and
 * window-selection notifications both invalidate the control, so a subclass can make its ribbon
 * state depend on the current selection.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.UI;
using Pridania.Miriro.Ppt.Base.Panes;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public abstract class ShowHidePaneSelectionChangedHandler<T> : ShowHidePaneHandler<T>,
        INotifyWindowSelectionChanged,
        INotifySlideSelectionChanged where T : IPridaniaTaskPane
    {
        protected ShowHidePaneSelectionChangedHandler()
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
