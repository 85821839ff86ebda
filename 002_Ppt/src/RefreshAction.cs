/// <summary>
/// Lists refresh outcomes: none, paint, deleted, restored, unexpected, or error.
/// </summary>
internal enum RefreshAction
{
    None,
    Paint,
    Deleted,
    Restored,
    Unexpected,
    Error
}
