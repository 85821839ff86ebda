using System.Windows.Input;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Inserts a slide deck of the library; implemented by the PowerPoint add-in.
    /// </summary>
    public interface ICommandApplySlideDeck : ICommand
    {
    }
}
