// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class View
    {
        private readonly DocumentWindow _window;
        private object _slide;

        internal View(DocumentWindow window)
        {
            _window = window;
        }

        public int Zoom { get; set; } = 100;

        // The slide, layout or master shown; the first slide when none was chosen.
        // The interop surfaces this property as dynamic (embedded interop types).
        public dynamic Slide
        {
            get
            {
                if (_slide is Slide slide && slide.IsDeleted)
                {
                    _slide = null;
                }
                if (_slide == null && _window.Presentation.Slides.Count > 0)
                {
                    _slide = _window.Presentation.Slides[1];
                }
                return _slide ?? throw new COMException("View.Slide : Invalid request.  There is no currently active slide.");
            }
            set { _slide = value; }
        }

        public void GotoSlide(int Index)
        {
            _slide = _window.Presentation.Slides[Index];
        }
    }
}
