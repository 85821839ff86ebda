using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Drawing;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Extensions;
using Office = Microsoft.Office.Core;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// A BoundingShape based on an actual PowerPoint.Shape instance.
    /// <seealso cref="CellAdornerBoundingShape" />
    /// </summary>
    public class CellAdornerPptBoundingShape : CellAdornerBoundingShape
	{
        #region Properties

        /// <summary>
        /// Set only through PrivateParent from the constructor. There is no public setter, so the
        /// parent never changes after construction.
        /// </summary>
        private CellAdorner parent;
        /// <summary>
        /// The parent CellAdorner instance.
        /// </summary>
        public CellAdorner Parent
        {
            get
            {
                return parent;
            }
        }
		private void PrivateParent(CellAdorner value)
		{
			parent = value;
		}
        #endregion Properties


        #region Constructors

        /// <summary>
        /// Constructs a new instance of type CellAdornerPptBoundignShape based on the given PowerPoint.Shape instance.
        /// </summary>
        /// <param name="parent">The parent CellAdorner instance.</param>
        /// <param name="underlyingShape">The PowerPoint.Shape instance as source for a bounding shape.</param>
        public CellAdornerPptBoundingShape(CellAdorner parent, Shape underlyingShape)
        {
            PrivateParent(parent);
            UnderlyingShape = underlyingShape;

            // The geometry keeps a back-reference and reads Parent.UnderlyingShape on every call.
            // It caches nothing, so it always reflects the shape this instance currently holds.
            Coordinates = new CellAdornerPptBoundingShapeGeometry(this);
        }

		#endregion Constructors


        #region Abstract Overrides

        /// <summary>
        /// The id of the underlying shape.
        /// </summary>
        public override int Id
        {
            get
            {
                return UnderlyingShape.Id;
            }
        }

        /// <summary>
        /// The 'Left' value of the underlying shape.
        /// </summary>
        public override float Left
        {
            get
            {
                // Every coordinate read goes to the live PowerPoint shape, so edits made in
                // PowerPoint show up here without any refresh.
                return UnderlyingShape.Left;
            }
        }

        /// <summary>
        /// The 'Top' value of the underlying shape.
        /// </summary>
        public override float Top
        {
            get
            {
                return UnderlyingShape.Top;
            }
        }

        /// <summary>
        /// The 'Width' value of the underlying shape.
        /// </summary>
        public override float Width
        {
            get
            {
                return UnderlyingShape.Width;
            }
        }

        /// <summary>
        /// The 'Height' value of the underlying shape.
        /// </summary>
        public override float Height
        {
            get
            {
                return UnderlyingShape.Height;
            }
        }

        /// <summary>
        /// Updates the height of the underlying shape.
        /// </summary>
        /// <param name="height">The new height value.</param>
        public override void UpdateHeight(float height)
        {
            UnderlyingShape.Height = height;
        }

		/// <summary>
		/// Updates the coordinates of the underlying shape.
        /// </summary>
        /// <param name="left">The new 'Left' coordinate.</param>
        /// <param name="top">The new 'Top' coordinate.</param>
        /// <param name="width">The new 'Width' coordinate.</param>
        /// <param name="height">The new 'Height' coordinate.</param>
        public override void UpdateCoordinates(float left, float top, float width, float height)
        {
            // These are four separate property writes on the shape. Height is written last, so the
            // given height is the final value assigned after the width change.
            UnderlyingShape.Left = left;
            UnderlyingShape.Top = top;
            UnderlyingShape.Width = width;
            UnderlyingShape.Height = height;
        }

        /// <summary>
        /// The underlying shape's text.
        /// </summary>
        public override string Text
        {
            get
            {
                string result = string.Empty;
                // Returns an empty string instead of throwing once Dispose has cleared the
                // reference.
                if (UnderlyingShape != null)
                {
                    result = UnderlyingShape.TextFrame.TextRange.Text;
                }
                return result;
            }
        }

        /// <summary>
        /// Checks if underlying shape is disposed.
        /// </summary>
        public override bool IsDisposed
        {
            get
            {
                bool result = false;
                // Only Dispose clears the reference. Delete removes the shape from the slide but
                // leaves it set, so this stays false after Delete.
                if (UnderlyingShape == null)
                {
                    result = true;
                }
                return result;
            }
        }

        /// <summary>
        /// Checks if the given parameter is equal to the underlying shape instance.
        /// </summary>
        /// <param name="shape">Shape to check if it is equal.</param>
        /// <returns>Returns true if the given shape is equal to the underlying shape, false otherwise.</returns>
        public override bool IsEqualShape(Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            // This is reference equality on the interop objects. It does not compare Id.
            return UnderlyingShape == shape;
        }

        /// <summary>
        /// Deletes all tags from the underlying shape by the given tag name.
        /// </summary>
        /// <param name="name">The tag name.</param>
        public override void DeleteTagByName(string name)
        {
            UnderlyingShape.Tags.DeleteTagByName(name);
        }

        /// <summary>
        /// Deletes all tags from the underlying shape by the given tag value name.
        /// </summary>
        /// <param name="value">The tag value name.</param>
        public override void DeleteTagByValue(string value)
        {
            UnderlyingShape.Tags.DeleteTagByValue(value);
        }

        /// <summary>
        /// Deletes all tags from the underlying shape.
        /// </summary>
        public override void DeleteAllTags()
        {
            UnderlyingShape.Tags.DeleteAllTags();
        }

        /// <summary>
        /// Sets the underlying shape's text frame autoSize to 'fit text'.
        /// </summary>
        public override void SetTextFrameAutoSizeToFitText()
        {
            var textFrame = UnderlyingShape.TextFrame;
            // The width is taken from the column's adorner, reached through the parent chain,
            // before auto-size is turned on. This makes the shape grow in height to fit its text
            // at the column's width rather than widening.
            UnderlyingShape.Width = this.Parent.Parent.Column.Adorner.Width;
            textFrame.AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
        }

        /// <summary>
        /// Sets the underlying shape's text frame autoSize to 'none'.
        /// </summary>
        public override void SetTextFrameAutoSizeToNone()
        {
            UnderlyingShape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
        }

        /// <summary>
        /// Gets the property by the given name from underlying shape's type.
        /// </summary>
        /// <typeparam name="T">Type of the target property.</typeparam>
        /// <param name="name">Name of the property.</param>
        /// <returns>Returns the property value.</returns>
        public override T Property<T>(string name)
        {
            return this.UnderlyingShape.SafePropertyGet<T>(name);
        }

        /// <summary>
        /// Selects the underlying shape.
        /// </summary>
        public override void Select()
        {
            // msoTrue replaces the current selection instead of adding to it.
            UnderlyingShape.Select(Office.MsoTriState.msoTrue);
        }

        /// <summary>
        /// The screen coordinates of the bounding shape.
        /// </summary>
        public override Rectangle ScreenCoordinates()
        {
            return UnderlyingShape.ScreenCoordinates();
        }

        /// <summary>
        /// Resets the text frame.
        /// </summary>
        public override void ResetTextFrame()
        {
            var textFrame = UnderlyingShape.TextFrame;
            // Only the vertical anchor differs from CenterTextFrame: top here, middle there.
            textFrame.HorizontalAnchor = Office.MsoHorizontalAnchor.msoAnchorNone;
            textFrame.VerticalAnchor = Office.MsoVerticalAnchor.msoAnchorTop;
        }

        /// <summary>
        /// Sets the vertical text frame alignment to middle.
        /// </summary>
        public override void CenterTextFrame()
        {
            var textFrame = UnderlyingShape.TextFrame;
            textFrame.HorizontalAnchor = Office.MsoHorizontalAnchor.msoAnchorNone;
            textFrame.VerticalAnchor = Office.MsoVerticalAnchor.msoAnchorMiddle;
        }

        /// <summary>
        /// Deletes the underlying shape via safe delete extension method.
        /// </summary>
        public override void Delete()
        {
            // The reference is kept, so IsDisposed still returns false after this call.
            UnderlyingShape.SafeDelete();
        }

        /// <summary>
        /// Disposes the underlying shape and sets it to null.
        /// </summary>
        public override void Dispose()
        {
            // Only drops the reference; the shape stays on the slide. Afterwards only Text,
            // IsDisposed and IsEqualShape can be used, because every other member reads through
            // the now-null reference.
            UnderlyingShape = null;
        }

		#endregion Abstract Overrides
	}
}
