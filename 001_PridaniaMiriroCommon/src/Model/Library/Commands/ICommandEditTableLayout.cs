using System.Windows.Input;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Edits a table layout of the library; implemented by the Excel add-in.
    /// </summary>
    public interface ICommandEditTableLayout : ICommand
    {
    }
}
