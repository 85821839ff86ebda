/*
 * Creates one new presentation without a window and pastes into it each slide of every file that
 * matches Pattern, using the clipboard. It then saves that presentation as Target and closes it.
 */
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// Gathers the slides of the folder's presentations that match the pattern into one presentation.
    /// </summary>
    [Task("ConsolidatePPTSlides")]
    public class ConsolidatePPTSlidesTask : PresentationTask
    {
        public ConsolidatePPTSlidesTask(string folder, string target, string pattern, bool recursive) : base(folder, recursive)
        {
            Target = target;
            Pattern = pattern;
        }

        public string Target { get; }

        public string Pattern { get; }

        public override void Execute()
        {
            // msoFalse opens the new presentation without a window. It stays open while the base
            // class opens and closes the source files one after another.
            var consolidated = PowerPoint.Presentations.Add(MsoTriState.msoFalse);
            ForEachPresentation(Pattern, presentation =>
            {
                foreach (Slide slide in presentation.Slides)
                {
                    // Copy puts the slide on the clipboard, and Paste with no index appends it
                    // after the last slide. Slides therefore keep their order within each file,
                    // and files follow the order of the folder listing.
                    slide.Copy();
                    consolidated.Slides.Paste();
                }
            });
            consolidated.SaveAs(Target);
            consolidated.Close();
        }
    }
}
