/// <summary>
/// Texts of the table rendering
/// </summary>
internal static class Lang
{
    public const string table_delete_progress = "Updating table slide {0} ...";

    public const string ribbon_exc_only_one_table_limit = "Only one table can be edited at a time. Finish the selected table first.";
}
