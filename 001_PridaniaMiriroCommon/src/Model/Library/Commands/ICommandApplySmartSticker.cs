using System.Windows.Input;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Inserts a smart sticker of the library; implemented by the PowerPoint add-in.
    /// </summary>
    public interface ICommandApplySmartSticker : ICommand
    {
    }
}
