using System.Windows.Input;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Renders a table layout with the selected rows; implemented by the Excel add-in.
    /// </summary>
    public interface ICommandRenderBySelection : ICommand
    {
    }
}
