// Stand-in for MouseKeyboardActivityMonitor.WinApi: a hook on the application's own thread.
namespace MouseKeyboardActivityMonitor.WinApi
{
    public class AppHooker : Hooker
    {
    }
}
