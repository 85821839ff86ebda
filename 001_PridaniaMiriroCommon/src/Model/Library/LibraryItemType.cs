namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Kind of the items a library holds; its name is stored in the tags of the shapes made from an item.
    /// </summary>
    public enum LibraryItemType
    {
        PridaniaPptSmartSticker,
        PridaniaPptTemplate,
        QuickStyle,
        SlideDeck,
        TableDesign,
        TableLayout
    }
}
