// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class TextFrame2
    {
        internal TextFrame2(Shape shape)
        {
            TextRange = new TextRange2(new TextStore(), shape);
        }

        public TextRange2 TextRange { get; }
    }
}
