// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Master
    {
        private readonly Presentation _presentation;

        internal Master(Presentation presentation, Design design)
        {
            _presentation = presentation;
            Design = design;
            Name = design.Name;
            Shapes = new Shapes(presentation, this);
            float w = presentation.PageSetup.SlideWidth, h = presentation.PageSetup.SlideHeight;
            // This stub gives every master just a title and a body placeholder at fixed fractions
            // of the slide size; PowerPoint takes the master's placeholders from its design.
            Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderTitle, "Title Placeholder 1", w * 0.069f, h * 0.053f, w * 0.862f, h * 0.194f);
            Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderBody, "Text Placeholder 2", w * 0.069f, h * 0.266f, w * 0.862f, h * 0.635f);
            ColorScheme = new ColorScheme(Theme.ThemeColorScheme);
            CustomLayouts = new CustomLayouts(presentation, this);
        }

        public Application Application => _presentation.Application;

        public object Parent => _presentation;

        public string Name { get; set; }

        public Design Design { get; }

        public Shapes Shapes { get; }

        public CustomLayouts CustomLayouts { get; }

        public OfficeTheme Theme { get; } = new OfficeTheme();

        public ColorScheme ColorScheme { get; set; }

        public float Width => _presentation.PageSetup.SlideWidth;

        public float Height => _presentation.PageSetup.SlideHeight;
    }
}
