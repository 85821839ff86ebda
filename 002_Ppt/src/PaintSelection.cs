/// <summary>
/// Which table shapes are selected again after a table was painted from a selection.
/// </summary>
internal enum PaintSelection
{
    /// <summary>The user's current selection stays.</summary>
    Default,
    /// <summary>The shapes of the last selection are selected again.</summary>
    LastSelection,
    /// <summary>The shapes of the painted table that were selected are selected again.</summary>
    SelectedModelTable
}
