/*
 * Font variant of the colour command, applying its colour to text inside Execute.Call in
 * CatchDoNothing mode; the parameterless constructor uses the transparent colour.
 */
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Colors.Commands
{
    public class CommandColorFont : CommandColorBase
    {
        public CommandColorFont(Color color)
            : base(color)
        {
        }

        public CommandColorFont()
            : this(TransparentColor.Instance)
        {
        }

        protected override void ApplyColorImpl(Shape shape)
        {
            Execute.Call(() =>
                             {
                                 var range = PridaniaFactory.GetInstance<Application>().SelectedTextRange();
                                 // A selected text range takes priority: only that range is
                                 // recoloured, through Font.Color, once for each shape in the
                                 // selection; without one, all text of the shape is recoloured
                                 // through TextFrame2.
                                 if (range != null)
                                 {
                                     this.Color.Apply(range.Font.Color);
                                 }
                                 else
                                 {
                                     this.Color.Apply(shape.TextFrame2.TextRange.Font.Fill);
                                 }

                             }, Execute.CatchMode.CatchDoNothing);
        }
    }
}
