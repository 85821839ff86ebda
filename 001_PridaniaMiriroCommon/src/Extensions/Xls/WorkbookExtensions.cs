using System.IO;
using Microsoft.Office.Interop.Excel;
using Pridania.Miriro.Common.Service.Cloud;

namespace Pridania.Miriro.Common.Extensions.Xls
{
    public static class WorkbookExtensions
    {
        /// <summary>
        /// Der lokale Dateipfad der Arbeitsmappe; bei einer Mappe aus OneDrive/SharePoint der Pfad der lokal synchronisierten Datei.
        /// Leer, wenn die Mappe noch nicht gespeichert ist oder keine lokale Kopie hat.
        /// </summary>
        public static string FullLocalName(this Workbook workbook)
        {
            var fullName = workbook.FullName;
            if (fullName.IsUrl())
            {
                return PridaniaFactory.GetCreateInstance<LocalSyncPathConverter>().TryFindLocalSyncPath(fullName) ?? string.Empty;
            }

            return Path.IsPathRooted(fullName) ? fullName : string.Empty;
        }
    }
}
