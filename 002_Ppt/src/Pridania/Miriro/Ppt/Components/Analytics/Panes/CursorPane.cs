using System.Collections.Generic;
using System.Windows.Forms;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;

namespace Pridania.Miriro.Ppt.Components.Analytics.Panes
{
    /// <summary>
    /// Position of the mouse cursor on the screen and whether a mouse button is down
    /// </summary>
    [TaskPane("miriro | Cursor")]
    public class CursorPane : AnalyticsPane
    {
        public CursorPane()
            : base(true)
        {
        }

        protected override IEnumerable<string> Lines()
        {
            yield return $"X {Cursor.Position.X}, Y {Cursor.Position.Y}";
            yield return $"Mouse down: {PridaniaFactory.TryGetInstance<MouseService>()?.IsMouseDown ?? false}";
        }
    }
}
