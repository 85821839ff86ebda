// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextFrame2
    {
        internal TextFrame2(Shape shape)
        {
            Parent = shape;
            Store = new TextStore();
            TextRange = new TextRange2(Store, shape);
        }

        public object Parent { get; }

        public float MarginLeft { get; set; } = 7.2f;

        public float MarginRight { get; set; } = 7.2f;

        public float MarginTop { get; set; } = 3.6f;

        public float MarginBottom { get; set; } = 3.6f;

        public MsoTriState WordWrap { get; set; } = MsoTriState.msoTrue;

        public MsoAutoSize AutoSize { get; set; } = MsoAutoSize.msoAutoSizeNone;

        public MsoHorizontalAnchor HorizontalAnchor { get; set; } = MsoHorizontalAnchor.msoAnchorNone;

        public MsoVerticalAnchor VerticalAnchor { get; set; } = MsoVerticalAnchor.msoAnchorTop;

        public MsoTextOrientation Orientation { get; set; } = MsoTextOrientation.msoTextOrientationHorizontal;

        public MsoTriState HasText => Store.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public TextRange2 TextRange { get; }

        public Ruler2 Ruler { get; } = new Ruler2();

        internal TextStore Store { get; private set; }

        public void DeleteText()
        {
            Store.Text = string.Empty;
        }

        /// <summary>
        /// CopyTo has no counterpart in the PowerPoint TextFrame2; it copies the frame's own state,
        /// the text, the font and paragraph format of the whole range, and each ruler level matched
        /// by its one-based index.
        /// </summary>
        internal void CopyTo(TextFrame2 target)
        {
            StateCopier.Copy(this, target);
            target.Store.Text = Store.Text;
            StateCopier.Copy(TextRange.Font, target.TextRange.Font);
            StateCopier.Copy(TextRange.ParagraphFormat, target.TextRange.ParagraphFormat);
            for (int i = 1; i <= Ruler.Levels.Count; i++)
            {
                StateCopier.Copy(Ruler.Levels.Item(i), target.Ruler.Levels.Item(i));
            }
        }
    }
}
