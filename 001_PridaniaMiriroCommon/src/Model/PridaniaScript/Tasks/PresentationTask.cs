/*
 * Gives presentation tasks a PowerPoint application and a loop over the matching files. The loop
 * opens each file without a window, hands it to the task's action and then closes it.
 */
using System;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// A task on the presentations of a folder, run in PowerPoint.
    /// </summary>
    public abstract class PresentationTask : FolderTask
    {
        protected PresentationTask(string path, bool recursive) : base(path, recursive)
        {
        }

        /// <summary>
        /// Each task object creates its own Application instance when the task is constructed.
        /// </summary>
        protected Application PowerPoint { get; } = new Application();

        protected void ForEachPresentation(string pattern, Action<Presentation> action)
        {
            foreach (string file in Files(pattern))
            {
                Presentation presentation = PowerPoint.Presentations.Open(file, WithWindow: MsoTriState.msoFalse);
                action(presentation);
                // Close runs right after the action returns, so an action must save the
                // presentation itself if its changes are to be kept.
                presentation.Close();
            }
        }
    }
}
