/*
 * Renames the files whose names contain OldText by replacing it with NewText in the file name
 * only. The folder part of each path stays the same.
 */
using System.IO;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// Replaces a text in the names of the folder's files.
    /// </summary>
    [Task("RenameFiles")]
    public class RenameFilesTask : FolderTask
    {
        public RenameFilesTask(string folder, string oldText, string newText, bool recursive) : base(folder, recursive)
        {
            OldText = oldText;
            NewText = newText;
        }

        public string OldText { get; }

        public string NewText { get; }

        public override void Execute()
        {
            // The search pattern limits the listing to names that contain OldText, e.g. OldText
            // draft gives *draft*.
            foreach (string file in Files("*" + OldText + "*"))
            {
                // Only the name changes, e.g. Q1_draft.pptx with draft replaced by final becomes
                // Q1_final.pptx in the same folder.
                File.Move(file, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), System.IO.Path.GetFileName(file).Replace(OldText, NewText)));
            }
        }
    }
}
