using System.Windows.Input;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Applies a quick style of the library to the selected shapes; implemented by the PowerPoint add-in.
    /// </summary>
    public interface ICommandApplyQuickStyle : ICommand
    {
    }
}
