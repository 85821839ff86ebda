// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class DocumentWindow
    {
        private PpViewType _viewType = PpViewType.ppViewNormal;

        internal DocumentWindow(Presentation presentation)
        {
            Presentation = presentation;
            View = new View(this);
            Selection = new Selection(this);
            Panes = new Panes(this);
            ActivePane = Panes[2];
        }

        public Presentation Presentation { get; }

        public int HWND => Application.HWND;

        public Application Application => Presentation.Application;

        public object Parent => Application;

        public Selection Selection { get; }

        public View View { get; }

        public Panes Panes { get; }

        public Pane ActivePane { get; internal set; }

        public PpViewType ViewType
        {
            get { return _viewType; }
            set
            {
                _viewType = value;
                Panes.Reset();
                ActivePane = Panes[Panes.Count > 1 ? 2 : 1];
            }
        }

        public MsoTriState Active => Application.Windows.Count > 0 && Application.ActiveWindow == this ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; } = 1280f;

        public float Height { get; set; } = 720f;

        public void Activate()
        {
            Application.SetActiveWindow(this);
        }

        // The top-most shape of the shown slide under the screen pixel, else null.
        public object RangeFromPoint(int X, int Y)
        {
            float x = (X - Left) * 72f / 96f * 100f / View.Zoom;
            float y = (Y - Top) * 72f / 96f * 100f / View.Zoom;
            var slide = View.Slide as Slide;
            return slide?.Shapes.Cast<Shape>().LastOrDefault(a => x >= a.Left && x <= a.Left + a.Width && y >= a.Top && y <= a.Top + a.Height);
        }

        // Points on the slide to screen pixels at 96 dpi and the view's zoom, from the window's left/top.
        public int PointsToScreenPixelsX(float Points)
        {
            return (int)Math.Round(Left + Points * 96f / 72f * View.Zoom / 100f);
        }

        public int PointsToScreenPixelsY(float Points)
        {
            return (int)Math.Round(Top + Points * 96f / 72f * View.Zoom / 100f);
        }
    }
}
