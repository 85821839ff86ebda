/*
 * Fill variant of the colour command: it applies its colour to each shape's Fill inside
 * Execute.Call in CatchDoNothing mode, and its parameterless constructor uses the transparent
 * colour.
 */
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Colors.Commands
{
    public class CommandColorFill : CommandColorBase
    {
        public CommandColorFill(Color color)
            : base(color)
        {
        }

        public CommandColorFill()
            : this(TransparentColor.Instance)
        {
        }

        protected override void ApplyColorImpl(Shape shape)
        {
            Execute.Call(() =>
                             {
                                 this.Color.Apply(shape.Fill);
                             }, Execute.CatchMode.CatchDoNothing);
        }
    }
}
