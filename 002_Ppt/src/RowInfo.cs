using Pridania.Miriro.Ppt.Components.CleverCluster.Service;

/// <summary>
/// Position, height and kind of a single row
/// </summary>
internal sealed class RowInfo
{
    /// <summary>
    /// Top position of the row
    /// </summary>
    internal float Top;

    /// <summary>
    /// Height of the row
    /// </summary>
    internal float Height;

    /// <summary>
    /// Kind of the row
    /// </summary>
    internal RowType Kind;

    /// <summary>
    /// Leaves Top and Height at 0 and Kind at its enum default.
    /// </summary>
    internal RowInfo()
    {
    }

    internal RowInfo(float top, float height, RowType kind)
    {
        Top = top;
        Height = height;
        Kind = kind;
    }
}
