/*
 * Command that opens a library node's folder in the shell. A LibraryProvider's folder path is
 * started directly. For any other node the path is passed as an argument to a separate program.
 */
using System.Diagnostics;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Opens the folder of a library node in the shell.
    /// </summary>
    internal sealed class CommandOpenFolderLocation : CommandBase
    {
        private readonly LibraryNode _node;

        public CommandOpenFolderLocation(LibraryNode node)
            : base(new Annotation("<open-folder>"), string.Empty)
        {
            _node = node;
        }

        public LibraryNode Node
        {
            get { return _node; }
        }

        protected override void ExecuteCore(object parameter)
        {
            // The early return keeps the provider's folder from also going through the second
            // start below.
            if (Node is LibraryProvider)
            {
                Process.Start(Node.FolderPath(null));
                return;
            }
            // For other nodes the folder path sits between the fixed argument prefix and the
            // closing quote, so a path with spaces stays one argument.
            Process.Start(new ProcessStartInfo
            {
                FileName = "<shell-program>",
                Arguments = "<shell-arguments>" + Node.FolderPath(null) + "<quote>"
            });
        }
    }
}
