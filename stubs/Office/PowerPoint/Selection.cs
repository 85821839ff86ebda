// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Selection
    {
        private readonly DocumentWindow _window;
        private readonly List<Shape> _shapes = new List<Shape>();
        private readonly List<Slide> _slides = new List<Slide>();

        internal Selection(DocumentWindow window)
        {
            _window = window;
        }

        public Application Application => _window.Application;

        public object Parent => _window;

        /// <summary>
        /// This never returns ppSelectionText, which PowerPoint reports while text is being edited,
        /// since this stub has no text selection.
        /// </summary>
        public PpSelectionType Type
        {
            get
            {
                Purge();
                if (_shapes.Count > 0)
                {
                    return PpSelectionType.ppSelectionShapes;
                }
                return _slides.Count > 0 ? PpSelectionType.ppSelectionSlides : PpSelectionType.ppSelectionNone;
            }
        }

        // Selected shapes; a selected shape inside a group is represented by its group.
        public ShapeRange ShapeRange
        {
            // With no shapes selected this returns an empty range, whereas PowerPoint throws a
            // COMException because nothing appropriate is selected.
            get
            {
                Purge();
                var shapes = _shapes.Select(a => a.TopLevelShape).Distinct().ToList();
                return new ShapeRange(Application, shapes.FirstOrDefault()?.Parent, shapes);
            }
        }

        public bool HasChildShapeRange
        {
            get
            {
                Purge();
                return _shapes.Any(a => a.ParentGroupShape != null);
            }
        }

        public ShapeRange ChildShapeRange
        {
            // With no shape selected inside a group this returns an empty range, whereas
            // PowerPoint throws a COMException.
            get
            {
                Purge();
                var shapes = _shapes.Where(a => a.ParentGroupShape != null).ToList();
                return new ShapeRange(Application, shapes.FirstOrDefault()?.Parent, shapes);
            }
        }

        public SlideRange SlideRange
        {
            get
            {
                Purge();
                if (_slides.Count > 0)
                {
                    return new SlideRange(_slides);
                }
                var slide = _shapes.Select(a => a.Parent).OfType<Slide>().FirstOrDefault() ?? _window.View.Slide as Slide;
                if (slide == null)
                {
                    throw new COMException("Selection.SlideRange : Invalid request.  Nothing appropriate is currently selected.");
                }
                return new SlideRange(new[] { slide });
            }
        }

        // Nothing here selects text.
        public TextRange TextRange
        {
            get { throw new COMException("Selection.TextRange : Invalid request.  Nothing appropriate is currently selected."); }
        }

        public void Unselect()
        {
            _shapes.Clear();
            _slides.Clear();
        }

        internal void SelectShape(Shape shape, bool replace)
        {
            if (replace || _slides.Count > 0)
            {
                Unselect();
            }
            if (!_shapes.Contains(shape))
            {
                _shapes.Add(shape);
            }
            if (shape.Parent is Slide slide)
            {
                _window.View.Slide = slide;
            }
            Application.OnSelectionChanged(this, false);
        }

        internal void SelectSlide(Slide slide, bool replace)
        {
            if (replace || _shapes.Count > 0)
            {
                Unselect();
            }
            if (!_slides.Contains(slide))
            {
                _slides.Add(slide);
            }
            _window.View.Slide = slide;
            Application.OnSelectionChanged(this, true);
        }

        private void Purge()
        {
            _shapes.RemoveAll(a => a.IsDeleted);
            _slides.RemoveAll(a => a.IsDeleted);
        }
    }
}
