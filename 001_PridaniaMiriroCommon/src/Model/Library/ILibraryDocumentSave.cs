namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Library view model behind the dialog that saves an item into a library.
    /// </summary>
    public interface ILibraryDocumentSave
    {
        string HelpLink { get; }
    }
}
