// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    // A shape of a SmartArt node.
    public class Shape
    {
        internal Shape()
        {
            GroupItems = new GroupShapes();
            TextFrame2 = new TextFrame2(this);
        }

        public MsoShapeType Type { get; internal set; } = MsoShapeType.msoAutoShape;

        public GroupShapes GroupItems { get; }

        public MsoTriState HasSmartArt => SmartArt != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public SmartArt SmartArt { get; internal set; }

        public TextFrame2 TextFrame2 { get; }
    }
}
