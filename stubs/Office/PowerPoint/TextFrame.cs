// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextFrame
    {
        private readonly TextStore _store;

        internal TextFrame(Shape shape, TextStore store)
        {
            Parent = shape;
            _store = store;
            TextRange = new TextRange(store, 1, -1, 1, shape);
        }

        public object Parent { get; }

        public MsoTriState HasText => _store.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public TextRange TextRange { get; }

        public PpAutoSize AutoSize { get; set; } = PpAutoSize.ppAutoSizeNone;

        public MsoHorizontalAnchor HorizontalAnchor { get; set; } = MsoHorizontalAnchor.msoAnchorNone;

        public MsoVerticalAnchor VerticalAnchor { get; set; } = MsoVerticalAnchor.msoAnchorTop;

        public void DeleteText()
        {
            _store.Text = string.Empty;
        }
    }
}
