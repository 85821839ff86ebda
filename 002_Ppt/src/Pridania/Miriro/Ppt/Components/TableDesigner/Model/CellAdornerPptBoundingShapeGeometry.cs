using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// Represents the geometry of a <see cref="CellAdornerPptBoundingShape"/> shape.
    /// <seealso cref="CellAdornerBoundingShapeGeometry"/>
    /// </summary>
    public class CellAdornerPptBoundingShapeGeometry : CellAdornerBoundingShapeGeometry
	{
		#region Properties

        /// <summary>
        /// Set once by the constructor and never replaced.
        /// </summary>
        private CellAdornerPptBoundingShape parent;
        /// <summary>
        /// Parent bounding shape instance.
        /// </summary>
        public CellAdornerPptBoundingShape Parent
        {
            get
            {
                return parent;
            }
        }
		private void PrivateParent(CellAdornerPptBoundingShape value)
		{
			parent = value;
		}

		#endregion Properties


		#region Constructors

        /// <summary>
        /// Constructs a new instance of type CellAdornerPptBoundingShapeGeometry based on the given parent instance.
        /// </summary>
        /// <param name="parent">Parent bounding shape instance as source for geometry.</param>
		public CellAdornerPptBoundingShapeGeometry(CellAdornerPptBoundingShape parent)
		{
			PrivateParent(parent);
		}

		#endregion Constructors


        #region Abstract Overrides

        /// <summary>
        /// Gets the bottom.
        /// </summary>
        /// <returns>Returns the bottom value.</returns>
        public override float Bottom()
        {
            // Each value comes from the extension methods of the same name on the parent's shape,
            // read at call time. The parent must still hold a shape, so these fail after the
            // parent's Dispose.
            return Parent.UnderlyingShape.Bottom();
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <returns>Returns the height value.</returns>
        public override float Height()
        {
            return Parent.UnderlyingShape.Height();
        }

        /// <summary>
        /// Gets the left.
        /// </summary>
        /// <returns>Returns the left value.</returns>
        public override float Left()
        {
            return Parent.UnderlyingShape.Left();
        }

        /// <summary>
        /// Gets the right.
        /// </summary>
        /// <returns>Returns the right value.</returns>
        public override float Right()
        {
            // Right and Bottom come from the extension methods, unlike the virtual geometry, which
            // computes them from left plus width and top plus height.
            return Parent.UnderlyingShape.Right();
        }

        /// <summary>
        /// Gets the top.
        /// </summary>
        /// <returns>Returns the top value.</returns>
        public override float Top()
        {
            return Parent.UnderlyingShape.Top();
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <returns>Returns the width value.</returns>
        public override float Width()
        {
            return Parent.UnderlyingShape.Width();
        }

		#endregion Abstract Overrides
	}
}
