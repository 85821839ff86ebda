/*
 * Abstract base that gives cell code one contract for the shape bounding a cell, whether it is a
 * real PowerPoint shape or only stored coordinates, so callers can move, size, tag, select and
 * delete it without knowing which. All behaviour is left to derived classes; only UnderlyingShape
 * and Coordinates are concrete, and only those classes can set them.
 */
using System;
using System.Drawing;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The shape that bounds a cell: a PowerPoint shape (<see cref="CellAdornerPptBoundingShape"/>) or only its coordinates (<see cref="CellAdornerVirtualBoundingShape"/>).
    /// </summary>
    public abstract class CellAdornerBoundingShape : IDisposable
    {
        /// <summary>
        /// The PowerPoint shape, null for a virtual bounding shape.
        /// </summary>
        public Shape UnderlyingShape { get; protected set; }

        public CellAdornerBoundingShapeGeometry Coordinates { get; protected set; }

        public abstract int Id { get; }

        public abstract float Left { get; }

        public abstract float Top { get; }

        public abstract float Width { get; }

        public abstract float Height { get; }

        public abstract string Text { get; }

        public abstract bool IsDisposed { get; }

        public abstract void UpdateHeight(float height);

        public abstract void UpdateCoordinates(float left, float top, float width, float height);

        public abstract bool IsEqualShape(Shape shape);

        public abstract void DeleteTagByName(string name);

        public abstract void DeleteTagByValue(string value);

        public abstract void DeleteAllTags();

        public abstract void SetTextFrameAutoSizeToFitText();

        public abstract void SetTextFrameAutoSizeToNone();

        /// <summary>
        /// Reads a named property typed by the caller; which names are accepted is up to each
        /// derived class.
        /// </summary>
        public abstract T Property<T>(string name);

        public abstract void Select();

        /// <summary>
        /// Returns an integer Rectangle, unlike the float edges above.
        /// </summary>
        public abstract Rectangle ScreenCoordinates();

        public abstract void ResetTextFrame();

        public abstract void CenterTextFrame();

        public abstract void Delete();

        public abstract void Dispose();
    }
}
