namespace Pridania.Miriro.Common.Model.PridaniaMath
{
    /// <summary>
    /// Position and size of a rectangle in points.
    /// </summary>
    public class RectF
    {
        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }
    }
}
