/*
 * Command that starts explorer.exe with /select, so that the shell opens the item's folder with
 * its library file highlighted.
 */
using System.Diagnostics;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Shows the file of a library item in the shell.
    /// </summary>
    public class CommandOpenFileLocation : CommandBase
    {
        private readonly LibraryItem _node;

        public CommandOpenFileLocation(LibraryItem node)
            : base(new Annotation("Open file location"), string.Empty)
        {
            _node = node;
        }

        public LibraryItem Node => _node;

        protected override void ExecuteCore(object parameter)
        {
            // The path is quoted so that spaces in it stay part of the single /select argument.
            Process.Start(new ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = "/select,\"" + Node.BackLibraryFile() + "\""
            });
        }
    }
}
