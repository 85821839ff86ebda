namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// Represents the geometry of a <see cref="CellAdornerVirtualBoundingShape"/> shape.
    /// <seealso cref="CellAdornerBoundingShapeGeometry"/>
    /// </summary>
    public class CellAdornerVirtualBoundingShapeGeometry : CellAdornerBoundingShapeGeometry
	{
		#region Properties

        /// <summary>
        /// Set once by the constructor and never replaced.
        /// </summary>
        private CellAdornerVirtualBoundingShape parent;
        /// <summary>
        /// Parent <see cref="CellAdornerVirtualBoundingShape"/> instance.
        /// </summary>
		public CellAdornerVirtualBoundingShape Parent
		{
			get
			{
				return parent;
			}
		}
		private void PrivateParent(CellAdornerVirtualBoundingShape value)
		{
			parent = value;
		}

		#endregion Properties


		#region Constructors

        /// <summary>
        /// Constructs a new instance of type <see cref="CellAdornerVirtualBoundingShapeGeometry"/> based on the given parent instance.
        /// </summary>
        /// <param name="parent">Parent <see cref="CellAdornerVirtualBoundingShape"/> instance.</param>
        public CellAdornerVirtualBoundingShapeGeometry(CellAdornerVirtualBoundingShape parent)
		{
			PrivateParent(parent);
		}

		#endregion Constructors


        #region Abstract Overrides

        /// <summary>
        /// Returns the bottom value based on the sum of top and height values.
        /// </summary>
        public override float Bottom()
        {
            // Computed on each call from the parent's fields, so it follows UpdateHeight and
            // UpdateCoordinates. For example, Top 100 and Height 40 give Bottom 140.
            return Parent.Top + Parent.Height;
        }

        /// <summary>
        /// Returns the height value.
        /// </summary>
        public override float Height()
        {
            return Parent.Height;
        }

        /// <summary>
        /// Returns the left value.
        /// </summary>
        public override float Left()
        {
            return Parent.Left;
        }

        /// <summary>
        /// Returns the sum of left and width values.
        /// </summary>
        public override float Right()
        {
            // For example, Left 50 and Width 120 give Right 170.
            return Parent.Left + Parent.Width;
        }

        /// <summary>
        /// Returns the top value.
        /// </summary>
        public override float Top()
        {
            return Parent.Top;
        }

        /// <summary>
        /// Returns the width value.
        /// </summary>
        public override float Width()
        {
            return Parent.Width;
        }

		#endregion Abstract Overrides
	}
}
