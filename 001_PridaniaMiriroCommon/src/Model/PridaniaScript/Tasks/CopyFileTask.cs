/*
 * Copies one file and overwrites any existing file at the target.
 */
using System.IO;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    [Task("CopyFile")]
    public class CopyFileTask : Task
    {
        public CopyFileTask(string source, string target)
        {
            Source = source;
            Target = target;
        }

        public string Source { get; }

        public string Target { get; }

        public override void Execute()
        {
            // If Target is an existing folder, the file keeps its name inside it, e.g. report.pptx
            // copied to Out becomes Out\report.pptx. Otherwise Target is taken as the new file
            // path.
            File.Copy(Source, Directory.Exists(Target) ? Path.Combine(Target, Path.GetFileName(Source)) : Target, true);
        }
    }
}
