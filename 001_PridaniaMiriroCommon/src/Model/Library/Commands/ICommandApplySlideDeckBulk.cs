using System.Windows.Input;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Inserts several slide decks of the library at once; implemented by the PowerPoint add-in.
    /// </summary>
    public interface ICommandApplySlideDeckBulk : ICommand
    {
    }
}
