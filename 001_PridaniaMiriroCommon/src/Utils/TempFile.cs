using System;
using System.IO;

namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// A temporary file that is deleted when disposed.
    /// </summary>
    public sealed class TempFile : IDisposable
    {
        /// <summary>
        /// Creates the temporary file.
        /// </summary>
        /// <param name="create">Creates the file and returns its path</param>
        public TempFile(Func<string> create)
        {
            if (create == null)
            {
                throw new ArgumentNullException(nameof(create));
            }

            FilePath = create();
        }

        /// <summary>
        /// Path of the temporary file.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Deletes the temporary file.
        /// </summary>
        public void Dispose()
        {
            if (!string.IsNullOrEmpty(FilePath) && File.Exists(FilePath))
            {
                Execute.Call(() => File.Delete(FilePath), Execute.CatchMode.CatchAndLogWarn);
            }
            FilePath = null;
        }
    }
}
