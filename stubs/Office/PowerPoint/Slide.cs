// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Slide : _Slide
    {
        private readonly Presentation _presentation;

        internal Slide(Presentation presentation, int slideId, PpSlideLayout layout, CustomLayout customLayout)
        {
            _presentation = presentation;
            SlideID = slideId;
            Name = "Slide" + slideId;
            Layout = layout;
            CustomLayout = customLayout;
            Shapes = new Shapes(presentation, this);
        }

        public Application Application => _presentation.Application;

        public object Parent => _presentation;

        public int SlideID { get; }

        public int SlideIndex => _presentation.Slides.IndexOf(this);

        public int SlideNumber => SlideIndex + _presentation.PageSetup.FirstSlideNumber - 1;

        public string Name { get; set; }

        public PpSlideLayout Layout { get; set; }

        public CustomLayout CustomLayout { get; set; }

        public Design Design => CustomLayout?.Design ?? _presentation.Designs[1];

        public Master Master => Design.SlideMaster;

        public Shapes Shapes { get; }

        public Tags Tags { get; } = new Tags();

        internal bool IsDeleted { get; set; }

        public void Delete()
        {
            _presentation.Slides.Remove(this);
            IsDeleted = true;
        }

        public void Select()
        {
            Application.ActiveWindow.Selection.SelectSlide(this, true);
        }

        public void Copy()
        {
            Application.Clipboard = new System.Collections.Generic.List<Slide> { this };
        }

        /// <summary>
        /// FilterName is ignored in this stub, unlike PowerPoint, which uses it to choose the image
        /// format of the exported file.
        /// </summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            int width = ScaleWidth > 0 ? ScaleWidth : ImageExport.ToPixels(_presentation.PageSetup.SlideWidth);
            int height = ScaleHeight > 0 ? ScaleHeight : (int)(width * _presentation.PageSetup.SlideHeight / _presentation.PageSetup.SlideWidth);
            ImageExport.Write(FileName, width, height);
        }
    }
}
