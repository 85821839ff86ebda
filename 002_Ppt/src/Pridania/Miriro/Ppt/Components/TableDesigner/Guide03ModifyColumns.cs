namespace Pridania.Miriro.Ppt.Components.TableDesigner
{
    /// <summary>
    /// Product tour of the table designer: Modify Columns
    /// </summary>
    public static class Guide03ModifyColumns
    {
        /// <summary>
        /// A const is copied into callers at compile time; rebuild them after changing it.
        /// </summary>
        public const string Id = "Table Designer: Modify Columns";
    }
}
