// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Pane
    {
        private readonly DocumentWindow _window;

        internal Pane(DocumentWindow window, PpViewType viewType)
        {
            _window = window;
            ViewType = viewType;
        }

        public object Parent => _window;

        public PpViewType ViewType { get; }

        public MsoTriState Active => _window.ActivePane == this ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public void Activate()
        {
            _window.ActivePane = this;
        }
    }
}
