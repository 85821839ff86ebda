// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ActionSetting
    {
        public PpActionType Action { get; set; } = PpActionType.ppActionNone;

        public Hyperlink Hyperlink { get; } = new Hyperlink();

        public string SlideShowName { get; set; } = string.Empty;

        public string Run { get; set; } = string.Empty;
    }
}
