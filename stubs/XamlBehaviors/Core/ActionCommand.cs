// Stand-in for the XAML behaviors library (Microsoft.Xaml.Behaviors.Core): ColorPicker's using names this namespace; nothing runs its command.
namespace Microsoft.Xaml.Behaviors.Core
{
    public sealed class ActionCommand
    {
    }
}
