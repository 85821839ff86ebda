using System.Windows.Input;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Creates a table layout from the active sheet; implemented by the Excel add-in.
    /// </summary>
    public interface ICommandCreateTableLayout : ICommand
    {
    }
}
