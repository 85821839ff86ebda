// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class CommandBarButton : CommandBarControl
    {
        internal CommandBarButton(int id, string caption)
            : base(MsoControlType.msoControlButton, id, caption)
        {
        }
    }
}
