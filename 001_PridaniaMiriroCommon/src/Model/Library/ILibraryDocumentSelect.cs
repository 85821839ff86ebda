namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Library view model behind the dialog that selects an item of a library.
    /// </summary>
    public interface ILibraryDocumentSelect
    {
    }
}
