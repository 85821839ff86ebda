using System.IO;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Model.Library
{
    public class LibraryProvider : LibraryFolder
    {
        public LibraryProvider(string name, string folderPath, LibraryItemType type, LibraryInstance parent) 
            : base(name, type, parent.LibraryPath.IsReadonly)
        {
            this.parent = parent;
            this._folderPath = folderPath;
        }

        private readonly LibraryInstance parent;

        /// <summary>
        /// Übergeordnete Bibliothek
        /// </summary>
        public LibraryInstance ParentLibrary
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Stellt sicher, dass der Provider auf einem gültigen Ordner arbeiten kann.
        /// Fängt alle Fehler ab und loggt diese.
        /// </summary>
        /// <returns>true, wenn ein Ordner verfügbar ist, andernfalls false</returns>
        public bool EnsureFolder()
        {
            var result = Directory.Exists(FolderPath());
            // A missing folder is only created when the parent library path is not read-only; for
            // a read-only library a missing folder returns false.
            if (!result && !ParentLibrary.LibraryPath.IsReadonly.Value)
            {
                // result turns true only after CreateDirectory returns; if it throws, the error is
                // logged and false is returned.
                Execute.Call(() => { Directory.CreateDirectory(FolderPath()); result = true; }, Execute.CatchMode.CatchAndLogError);
            }
            return result;
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
