/*
 * Opens each .pptx file of the folder, or the single given file, through the base class. In every
 * shape that has a text frame it replaces all occurrences of OldText with NewText. It then saves
 * the presentation before the base class closes it.
 */
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// Replaces a text in the shapes of the folder's presentations.
    /// </summary>
    [Task("ChangePPTText")]
    public class ChangePPTTextTask : PresentationTask
    {
        public ChangePPTTextTask(string folder, string oldText, string newText, bool recursive) : base(folder, recursive)
        {
            OldText = oldText;
            NewText = newText;
        }

        public string OldText { get; }

        public string NewText { get; }

        public override void Execute()
        {
            ForEachPresentation("*.pptx", presentation =>
            {
                foreach (Slide slide in presentation.Slides)
                {
                    foreach (Shape shape in slide.Shapes)
                    {
                        // HasTextFrame is checked first, so a shape without a text frame is never
                        // asked for its text. Contains skips shapes with nothing to replace, so
                        // their text is not rewritten.
                        if (shape.HasTextFrame == MsoTriState.msoTrue && shape.TextFrame.TextRange.Text.Contains(OldText))
                        {
                            shape.TextFrame.TextRange.Text = shape.TextFrame.TextRange.Text.Replace(OldText, NewText);
                        }
                    }
                }
                // Each presentation is saved once, after all of its slides are done.
                presentation.Save();
            });
        }
    }
}
