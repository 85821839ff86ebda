/*
 * Deletes the files of one extension under the path, either a single file or a folder searched
 * recursively if asked, matching the ending without regard to case.
 */
using System.IO;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// Deletes the folder's files of one extension.
    /// </summary>
    [Task("DeleteFileType")]
    public class DeleteFileTypeTask : FolderTask
    {
        public DeleteFileTypeTask(string folder, string extension, bool recursive) : base(folder, recursive)
        {
            Extension = extension;
        }

        public string Extension { get; }

        public override void Execute()
        {
            // Leading stars and dots are stripped, so "*.tmp", ".tmp" and "tmp" all give the
            // pattern "*.tmp".
            foreach (string file in Files("*." + Extension.TrimStart('*', '.')))
            {
                // Needed because a single-file path comes back whatever the pattern, so a file
                // with another extension must be kept.
                if (file.EndsWith("." + Extension.TrimStart('*', '.'), System.StringComparison.OrdinalIgnoreCase))
                    File.Delete(file);
            }
        }
    }
}
