// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeNode
    {
        public MsoEditingType EditingType { get; }

        public MsoSegmentType SegmentType { get; }

        // Like Office, a 1-based float[1..1, 1..2] array holding x and y.
        public object Points => Array.CreateInstance(typeof(float), new[] { 1, 2 }, new[] { 1, 1 });
    }
}
