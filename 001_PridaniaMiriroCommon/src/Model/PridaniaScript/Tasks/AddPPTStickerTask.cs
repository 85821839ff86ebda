using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// Puts a sticker, a text box with the given text, on each slide of the folder's presentations.
    /// </summary>
    [Task("AddPPTSticker")]
    public class AddPPTStickerTask : PresentationTask
    {
        public AddPPTStickerTask(string folder, string text, bool recursive) : base(folder, recursive)
        {
            Text = text;
        }

        public string Text { get; }

        public override void Execute()
        {
            ForEachPresentation("*.pptx", presentation =>
            {
                foreach (Slide slide in presentation.Slides)
                {
                    slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 30).TextFrame.TextRange.Text = Text;
                }
                presentation.Save();
            });
        }
    }
}
