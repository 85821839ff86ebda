/*
 * One shared instance that stands for no colour. Applying it to a fill or a line turns that fill
 * or line off instead of setting a colour. It never compares equal to any colour format.
 */
using Microsoft.Office.Core;
using PP = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// No colour: applying it hides the fill or line.
    /// </summary>
    public sealed class TransparentColor : Color
    {
        /// <summary>
        /// The private constructor together with Instance makes this the only object of its type,
        /// with ARGB 0 and the name Transparent.
        /// </summary>
        private TransparentColor()
            : base(0, "Transparent")
        {
        }

        public static TransparentColor Instance { get; } = new TransparentColor();

        public override string ToString()
        {
            return Name;
        }

        public override void Apply(FillFormat fill)
        {
            fill.Visible = MsoTriState.msoFalse;
        }

        public override void Apply(PP.FillFormat fill)
        {
            fill.Visible = MsoTriState.msoFalse;
        }

        public override void Apply(PP.LineFormat line)
        {
            line.Visible = MsoTriState.msoFalse;
        }

        /// <summary>
        /// Returning false means Compare never matches any colour format, whatever that format
        /// holds.
        /// </summary>
        public override bool Compare(ColorFormat colorFormat)
        {
            return false;
        }

        public override bool Compare(PP.ColorFormat colorFormat)
        {
            return false;
        }
    }
}
