using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pridania.Miriro.Common.Forms.Controls
{
    /// <summary>
    /// A label that acts as a flat button: hand cursor, framed while the mouse is over it
    /// </summary>
    public class PridaniaLabelButton : Label
    {
        public PridaniaLabelButton()
        {
            Cursor = Cursors.Hand;
            ImageAlign = ContentAlignment.MiddleCenter;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            BorderStyle = BorderStyle.FixedSingle;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            BorderStyle = BorderStyle.None;
        }
    }
}
