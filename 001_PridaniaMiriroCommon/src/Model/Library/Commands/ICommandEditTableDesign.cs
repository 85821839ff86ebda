using System.Windows.Input;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Creates or edits a table design of the library; implemented by the PowerPoint add-in.
    /// </summary>
    public interface ICommandEditTableDesign : ICommand
    {
    }
}
