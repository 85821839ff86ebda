// Stand-in for the Windows API Code Pack shell dialogs (Microsoft.WindowsAPICodePack.Dialogs).
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    // The Windows shell dialog cannot be shown here: ShowDialog answers Cancel, as when the user closes it.
    public class CommonOpenFileDialog : IDisposable
    {
        public bool IsFolderPicker { get; set; }

        public string InitialDirectory { get; set; }

        /// <summary>
        /// Empty here, where the Code Pack throws after Cancel.
        /// </summary>
        public string FileName { get; private set; } = string.Empty;

        public CommonFileDialogResult ShowDialog()
        {
            return CommonFileDialogResult.Cancel;
        }

        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
        {
            return ShowDialog();
        }

        public CommonFileDialogResult ShowDialog(System.Windows.Window window)
        {
            return ShowDialog();
        }

        public void Dispose()
        {
        }
    }
}
