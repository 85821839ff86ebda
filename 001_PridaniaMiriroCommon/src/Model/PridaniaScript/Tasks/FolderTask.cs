using System.IO;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// A task on the files of a folder, or on one file.
    /// </summary>
    public abstract class FolderTask : Task
    {
        protected FolderTask(string path, bool recursive)
        {
            Path = path;
            Recursive = recursive;
        }

        public string Path { get; }

        public bool Recursive { get; }

        protected string[] Files(string pattern)
        {
            return File.Exists(Path) ? new[] { Path } : Directory.GetFiles(Path, pattern, Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }
    }
}
