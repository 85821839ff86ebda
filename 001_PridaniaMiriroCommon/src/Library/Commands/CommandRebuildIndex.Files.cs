using System.IO;

namespace Pridania.Miriro.Common.Library.Commands
{
    public partial class CommandRebuildIndex
    {
        /// <summary>
        /// Adds the index file of a library file: written into the index folder under a temporary name, then moved into place.
        /// </summary>
        private void _MoveAndAddFile(string libraryFile, string indexFile)
        {
            // Written under the temporary name and then moved, so the index file name only ever
            // points at a finished copy.
            string temporaryFile = indexFile + ".tmp";
            // Creates the index folder if it is missing; an existing folder is left as it is.
            Directory.CreateDirectory(Path.GetDirectoryName(indexFile));
            // Overwrite is on, so a temporary file left behind by an earlier run does not block
            // the copy.
            File.Copy(libraryFile, temporaryFile, true);
            File.Move(temporaryFile, indexFile);
        }
    }
}
