/*
 * Copies every file of the source folder, or the single source file, to Target. It keeps the
 * relative folder structure and overwrites existing files.
 */
using System.IO;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    [Task("CopyFolder")]
    public class CopyFolderTask : FolderTask
    {
        public CopyFolderTask(string source, string target, bool recursive) : base(source, recursive)
        {
            Target = target;
        }

        public string Target { get; }

        public override void Execute()
        {
            foreach (string file in Files("*"))
            {
                // Removing the source path and the leading separator gives the relative path, e.g.
                // Path C:\src with the file C:\src\sub\a.txt gives sub\a.txt under Target.
                string copy = System.IO.Path.Combine(Target, file.Substring(Path.Length).TrimStart('/', '\\'));
                // The sub-folder has to exist before File.Copy, and CreateDirectory does nothing
                // when it already exists.
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
        }
    }
}
