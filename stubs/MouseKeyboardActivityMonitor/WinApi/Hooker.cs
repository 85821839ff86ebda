// Stand-in for MouseKeyboardActivityMonitor.WinApi: which hook a listener installs.
namespace MouseKeyboardActivityMonitor.WinApi
{
    public abstract class Hooker
    {
    }
}
