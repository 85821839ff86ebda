using System.Windows.Input;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Renders a table layout with the rows of the filter; implemented by the Excel add-in.
    /// </summary>
    public interface ICommandRenderByFilter : ICommand
    {
    }
}
