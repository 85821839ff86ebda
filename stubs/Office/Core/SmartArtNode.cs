// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class SmartArtNode
    {
        internal SmartArtNode()
        {
            Shapes = new List<Shape> { new Shape() };
        }

        // The node's shapes (Office hands them out as a ShapeRange).
        public IEnumerable Shapes { get; }
    }
}
