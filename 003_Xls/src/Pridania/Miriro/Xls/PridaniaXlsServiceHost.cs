/*
 * Holds the Excel Application and a LibraryHost for the add-in, and hands out log proxies bound to
 * the shared IPridaniaLog. The constructor also makes sure the temp folder exists.
 */
using System.IO;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Model.Library;
using Microsoft.Office.Interop.Excel;
using System.Runtime.CompilerServices;

namespace Pridania.Miriro.Xls
{
    public class PridaniaXlsServiceHost
    {
        /// <summary>
        /// Set once by the constructor through Setapplication and exposed read-only.
        /// </summary>
        private Application _application;
        private readonly LibraryHost _libraryHost;

        public PridaniaXlsServiceHost(Application application)
        {
            Setapplication(application);
            // The flags ask the library host to load both task panes and ribbons.
            _libraryHost = new LibraryHost(LibraryLoaderOptions.LoadTaskPanes | LibraryLoaderOptions.LoadRibbons);

            if (!Directory.Exists(PridaniaFolderConstants.TempFolderPath))
            {
                Directory.CreateDirectory(PridaniaFolderConstants.TempFolderPath);
            }
        }

        public Application Application => _application;

        private void Setapplication(Application application)
        {
            _application = application;
        }

        public LibraryHost LibraryHost => _libraryHost;

        #region Logging
        /// <summary>
        /// CallerMemberName fills caller with the name of the calling member when the argument is
        /// omitted.
        /// </summary>
        public PridaniaLogProxy Logger(string modul, [CallerMemberName] string caller = "")
        {
            return new PridaniaLogProxy(PridaniaFactory.GetInstance<IPridaniaLog>(), modul, caller);
        }

        /// <summary>
        /// A null comment becomes an empty string rather than failing on ToString.
        /// </summary>
        public PridaniaLogProxy LoggerWithComment(string modul, object comment, [CallerMemberName] string caller = "")
        {
            return new PridaniaLogProxy(PridaniaFactory.GetInstance<IPridaniaLog>(), modul, comment != null ? comment.ToString() : string.Empty, caller);
        }
        #endregion

        #region IDispose
        /// <summary>
        /// Releases nothing.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
