namespace Pridania.Miriro.Ppt.Components.TableDesigner
{
    /// <summary>
    /// Product tour of the table designer: Select Table
    /// </summary>
    public static class Guide01SelectTable
    {
        /// <summary>
        /// A const is copied into callers at compile time; rebuild them after changing it.
        /// </summary>
        public const string Id = "Table Designer: Select Table";
    }
}
