/*
 * Outline variant of the colour command: it applies its colour to each shape's Line inside
 * Execute.Call in CatchDoNothing mode, and by default uses the transparent colour.
 */
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Common.Model.Colors.Commands
{
    public class CommandColorOutline : CommandColorBase
    {
        public CommandColorOutline(Color color)
            : base(color)
        {
        }

        public CommandColorOutline()
            : this(TransparentColor.Instance)
        {
        }

        protected override void ApplyColorImpl(Shape shape)
        {
            Execute.Call(() =>
                             {
                                 // The line is made visible first so the colour shows even on a
                                 // shape whose outline was hidden.
                                 shape.Line.Visible = MsoTriState.msoTrue;
                                 this.Color.Apply(shape.Line);
                             }, Execute.CatchMode.CatchDoNothing);
        }
    }
}
