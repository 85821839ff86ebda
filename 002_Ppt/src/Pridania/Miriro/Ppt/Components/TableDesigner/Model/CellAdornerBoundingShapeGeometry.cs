namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The geometry (edges and size) of a <see cref="CellAdornerBoundingShape"/>.
    /// </summary>
    public abstract class CellAdornerBoundingShapeGeometry
    {
        public abstract float Bottom();

        public abstract float Height();

        public abstract float Left();

        public abstract float Right();

        public abstract float Top();

        public abstract float Width();
    }
}
