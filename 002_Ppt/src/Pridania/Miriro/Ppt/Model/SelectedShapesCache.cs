/*
 * Tracks the current PowerPoint selection as a lookup from shape id to shape type, and keeps the
 * previous selection next to it. UpdateCache moves the current lookup to previous and reads the
 * new selection. It then sets SelectedShapesIdsChanged by comparing the two with LookupEqual, and
 * records how many shapes are on the slide in the active view. Clear also shifts current to
 * previous and empties current, but it leaves the changed flag and the shape count as they were.
 */
using Office = Microsoft.Office.Core;
using Ppt = Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Patterns;

namespace Pridania.Miriro.Ppt.Model
{
    public class SelectedShapesCache
    {
        ILookup<int, Office.MsoShapeType> _selectedShapesIdsAndTypes;
        ILookup<int, Office.MsoShapeType> _previouslySelectedShapesIdsAndTypes;
        int _selectedSlideShapes;

        bool _selectedShapesIdsChanged;

        public SelectedShapesCache()
        {
            // Both lookups start empty rather than null, so the first UpdateCache compares against
            // an empty selection.
            this.SelectedShapesIdsAndTypes = Enumerable.Empty<int>().ToLookup(k => 0, k => default(Office.MsoShapeType));
            this.PreviouslySelectedShapesIdsAndTypes = Enumerable.Empty<int>().ToLookup(k => 0, k => default(Office.MsoShapeType));
        }

        public void UpdateCache(Application application)
        {
            // A null slide gives 0, and any exception while reading the count also resets it to 0.
            Execute.Call(
                () => _selectedSlideShapes = (application.ActiveWindow.View.Slide == null ? 0 : application.ActiveWindow.View.Slide.Shapes.Count),
                ex => { _selectedSlideShapes = 0; return true; }
                );

            this.PreviouslySelectedShapesIdsAndTypes = this.SelectedShapesIdsAndTypes;
            // Shapes that share an id are grouped under one key, and each of their types is kept.
            this.SelectedShapesIdsAndTypes = application
                .SelectedShapes()
                .ToLookup(shape => shape.SafeShapeId(), shape => shape.ShapeOrContainedType());

            // With previous {5: Picture} and current {5: Picture, 7: Table}, the lookups differ
            // and the flag becomes true; an unchanged selection sets it back to false.
            this.SelectedShapesIdsChanged = !this.PreviouslySelectedShapesIdsAndTypes.LookupEqual(this.SelectedShapesIdsAndTypes);
        }

        public void Clear()
        {
            this.PreviouslySelectedShapesIdsAndTypes = this.SelectedShapesIdsAndTypes;

            this.SelectedShapesIdsAndTypes = EmptyLookup<int, Office.MsoShapeType>.Instance;
        }

        public ILookup<int, Office.MsoShapeType> SelectedShapesIdsAndTypes
        {
            get
            {
                return _selectedShapesIdsAndTypes;
            }
            set
            {
                _selectedShapesIdsAndTypes = value;
            }
        }
        public ILookup<int, Office.MsoShapeType> PreviouslySelectedShapesIdsAndTypes
        {
            get
            {
                return _previouslySelectedShapesIdsAndTypes;
            }
            set
            {
                _previouslySelectedShapesIdsAndTypes = value;
            }
        }

        public int SelectedSlideShapes
        {
            get
            {
                return _selectedSlideShapes;
            }
            set
            {
                _selectedSlideShapes = value;
            }
        }

        public bool SelectedShapesIdsChanged
        {
            get
            {
                return _selectedShapesIdsChanged;
            }
            set
            {
                _selectedShapesIdsChanged = value;
            }
        }

        /// <summary>
        /// Treats two groupings as equal when their keys match and ignores the shape types inside
        /// them; GetHashCode uses the same key, so it agrees with Equals.
        /// </summary>
        private sealed class ShapeGroupKeyComparer : Singleton<ShapeGroupKeyComparer>, IEqualityComparer<IGrouping<int, Office.MsoShapeType>>
        {
            public ShapeGroupKeyComparer()
            {
            }

            public bool Equals(IGrouping<int, Office.MsoShapeType> x, IGrouping<int, Office.MsoShapeType> y)
            {
                return x.Key.Equals(y.Key);
            }

            public int GetHashCode(IGrouping<int, Office.MsoShapeType> obj)
            {
                return obj.Key.GetHashCode();
            }
        }
    }
}
