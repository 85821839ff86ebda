// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayout
    {
        private readonly Presentation _presentation;
        private readonly Master _master;

        internal CustomLayout(Presentation presentation, Master master, string name, PpSlideLayout slideLayout)
        {
            _presentation = presentation;
            _master = master;
            Name = name;
            SlideLayout = slideLayout;
            Shapes = new Shapes(presentation, this);
        }

        public Application Application => _presentation.Application;

        public object Parent => _master;

        public string Name { get; set; }

        public int Index => _master.CustomLayouts.IndexOf(this);

        public Design Design => _master.Design;

        public Shapes Shapes { get; }

        internal PpSlideLayout SlideLayout { get; }

        // Like PowerPoint, a layout that slides use cannot be deleted.
        public void Delete()
        {
            if (_presentation.Slides.Cast<Slide>().Any(a => a.CustomLayout == this))
            {
                throw new COMException("CustomLayout.Delete : Invalid request.  The layout is in use.");
            }
            _master.CustomLayouts.Remove(this);
        }
    }
}
