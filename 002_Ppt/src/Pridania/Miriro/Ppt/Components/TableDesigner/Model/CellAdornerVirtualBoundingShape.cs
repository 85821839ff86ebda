using System;
using System.Drawing;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// A BoundingShape without any underlying shape. This shape does not visibly exist, but is used to "virtually"
    /// wrap a shape.
    /// <seealso cref="CellAdornerBoundingShape" />
    /// </summary>
    public class CellAdornerVirtualBoundingShape : CellAdornerBoundingShape
	{
		#region Members

        /// <summary>
        /// Set by both Delete and Dispose. No member sets it back to false.
        /// </summary>
        private bool isDisposed;
        private float left;
        private float top;
        private float width;
        private float height;
        private readonly int id;

		#endregion Members


		#region Constructors

        /// <summary>
        /// Constructs a new instance of type CellAdornerVirtualBoundingShape for the given coordinates and width and height.
        /// </summary>
        /// <param name="left">'Left' coordinate.</param>
        /// <param name="top">'Top' coordinate.</param>
        /// <param name="width">'Width' value.</param>
        /// <param name="height">'Height' value.</param>
        public CellAdornerVirtualBoundingShape(float left, float top, float width, float height)
        {
            // The order relative to the field assignments does not matter, since the geometry
            // reads the parent's properties on each call instead of copying them.
            Coordinates = new CellAdornerVirtualBoundingShapeGeometry(this);
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }

		#endregion Constructors


        #region Abstract Overrides

        /// <summary>
        /// The id of the virtual shape.
        /// </summary>
        public override int Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// The 'Left' value of the virtual shape.
        /// </summary>
        public override float Left
        {
            get
            {
                return left;
            }
        }

        /// <summary>
        /// The 'Top' value of the virtual shape.
        /// </summary>
        public override float Top
        {
            get
            {
                return top;
            }
        }

        /// <summary>
        /// The 'Width' value of the virtual shape.
        /// </summary>
        public override float Width
        {
            get
            {
                return width;
            }
        }

        /// <summary>
        /// The 'Height' value of the virtual shape.
        /// </summary>
        public override float Height
        {
            get
            {
                return height;
            }
        }

        /// <summary>
        /// Updates the height of the virtual shape.
        /// </summary>
        /// <param name="height">The new height value.</param>
        public override void UpdateHeight(float height)
        {
            this.height = height;
        }

        /// <summary>
		/// Updates the coordinates of the virtual shape.
        /// </summary>
        /// <param name="left">The new 'Left' coordinate.</param>
        /// <param name="top">The new 'Top' coordinate.</param>
        /// <param name="width">The new 'Width' coordinate.</param>
        /// <param name="height">The new 'Height' coordinate.</param>
        public override void UpdateCoordinates(float left, float top, float width, float height)
        {
            // Only these fields change. Nothing on the slide moves, so the shape exists only in
            // this model.
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }

		/// <summary>
		/// An empty string value, because a virtual shape has no text.
        /// </summary>
        public override string Text
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks if the given parameter is equal to the underlying shape instance.
        /// Virtual shapes have no underlying shape, so it will always return false.
        /// </summary>
        /// <param name="shape">Shape to check if it is equal.</param>
        /// <returns>Returns true if the given shape is equal to the underlying shape, false otherwise.</returns>
        public override bool IsEqualShape(Shape shape)
        {
            // False for every argument, including null, so a virtual shape never matches a slide
            // shape.
            return false;
		}

        /// <summary>
        /// Checks if virtual shape is disposed.
        /// </summary>
        public override bool IsDisposed
        {
            get
            {
                return isDisposed;
            }
        }

        /// <summary>
        /// Does nothing, because no underlying shape exists.
        /// </summary>
        /// <param name="name">The tag name.</param>
        public override void DeleteTagByName(string name)
        {
        }

        /// <summary>
        /// Does nothing, because no underlying shape exists.
        /// </summary>
        /// <param name="valueName">The tag value name.</param>
        public override void DeleteTagByValue(string valueName)
        {
        }

        /// <summary>
        /// Does nothing, because no underlying shape exists.
        /// </summary>
        public override void DeleteAllTags()
        {
        }

        /// <summary>
        /// Does nothing, because no underlying shape exists.
        /// </summary>
        public override void SetTextFrameAutoSizeToFitText()
        {
        }

        /// <summary>
        /// Does nothing, because no underlying shape exists.
        /// </summary>
        public override void SetTextFrameAutoSizeToNone()
        {
        }

        /// <summary>
        /// No underlying shape, so it will throw a <see cref="System.NotSupportedException"/> exception.
        /// </summary>
        /// <typeparam name="T">Type of the target property.</typeparam>
        /// <param name="name">Name of the property.</param>
        /// <exception cref="System.NotSupportedException">Virtual shape has no properties, so this always
        /// throws a NotSupportedException.</exception>
        /// <returns>Returns nothing, because this member will always throw a NotSupportedException.</returns>
        public override T Property<T>(string name)
        {
            // Callers must tell virtual from real bounding shapes before reading properties by
            // name.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Have no underlying shape, so it does nothing.
        /// </summary>
        public override void Select()
        {
        }

        /// <summary>
        /// Converts the coordinates of the virtual shape to screen coordinates and returns the result.
        /// </summary>
        public override Rectangle ScreenCoordinates()
        {
            // Converts slide points into a pixel rectangle through the window that is active at
            // call time. The result is therefore tied to that window, and an active window must
            // exist.
            var application = PridaniaFactory.GetInstance<Application>();
            float left = this.Coordinates.Left();
            float top = this.Coordinates.Top();
            float width = this.Coordinates.Width();
            float height = this.Coordinates.Height();
            return application.ActiveWindow.PointsToScreenPixels(left, top, width, height);
        }

        /// <summary>
        /// Does nothing, because no underlying shape exists.
        /// </summary>
        public override void ResetTextFrame()
        {
        }

        /// <summary>
        /// Does nothing, because no underlying shape exists.
        /// </summary>
        public override void CenterTextFrame()
        {
        }

        /// <summary>
        /// A 'virtual' shape is removed by setting <see cref="IsDisposed"/> to true.
        /// </summary>
        public override void Delete()
        {
            // Delete and Dispose have the same effect here, because nothing exists on the slide to
            // remove.
            isDisposed = true;
        }

        /// <summary>
        /// A 'virtual' shape 'disposes' by setting <see cref="IsDisposed"/> to true.
        /// </summary>
        public override void Dispose()
        {
            isDisposed = true;
        }

		#endregion Abstract Overrides
	}
}
