/// <summary>
/// Tags in ribbon control ids.
/// </summary>
internal static class BqTags
{
    /// <summary>
    /// Starts the id of a control made for one item, e.g. "_ApplyDataValidation_" followed by the name of a range:
    /// the handler is found by the part up to the item.
    /// </summary>
    internal const string OptixButtonIdTag = "_";
}
