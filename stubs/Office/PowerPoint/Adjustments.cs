// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Adjustments
    {
        private readonly List<float> _values = new List<float>();

        public int Count => _values.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public float this[int Index]
        {
            get { return _values[Index - 1]; }
            set { _values[Index - 1] = value; }
        }

        // The shapes whose adjustment handles Office documents with a default value.
        internal void Init(MsoAutoShapeType type)
        {
            _values.Clear();
            switch (type)
            {
                case MsoAutoShapeType.msoShapeRoundedRectangle:
                    _values.Add(0.16667f);
                    break;
                case MsoAutoShapeType.msoShapeParallelogram:
                case MsoAutoShapeType.msoShapeTrapezoid:
                case MsoAutoShapeType.msoShapeHexagon:
                    _values.Add(0.25f);
                    break;
                case MsoAutoShapeType.msoShapeOctagon:
                    _values.Add(0.29289f);
                    break;
                case MsoAutoShapeType.msoShapeIsoscelesTriangle:
                    _values.Add(0.5f);
                    break;
                case MsoAutoShapeType.msoShapePie:
                    // the start and end angles in degrees
                    _values.Add(0f);
                    _values.Add(270f);
                    break;
            }
        }

        internal void CopyTo(Adjustments target)
        {
            target._values.Clear();
            target._values.AddRange(_values);
        }
    }
}
