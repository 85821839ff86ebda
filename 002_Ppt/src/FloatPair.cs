/// <summary>
/// Start and extent of a column: Width holds the start, Height the extent
/// </summary>
internal sealed class FloatPair
{
    internal float Width;

    internal float Height;

    internal FloatPair(float width, float height)
    {
        Width = width;
        Height = height;
    }
}
