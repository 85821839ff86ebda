// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System.Collections;

namespace Microsoft.Office.Core
{
    public class SmartArtNode
    {
        // The node's shapes (Office hands them out as a ShapeRange).
        public IEnumerable Shapes { get; }
    }
}
