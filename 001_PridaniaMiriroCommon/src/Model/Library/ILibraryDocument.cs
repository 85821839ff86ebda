namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Library view model shown in a library dialog.
    /// </summary>
    public interface ILibraryDocument
    {
    }
}
