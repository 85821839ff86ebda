using Pridania.Miriro.Common.Utils;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Pridania.Miriro.Common.Contribution.Xls
{
    /// <summary>
    /// Liest die Namen aller Tabellen innerhalb der aktuellen Arbeitsmappe aus.
    /// </summary>
    public class SheetNames
    {
        private string filepath;
        /// <summary>
        /// Der Pfad zur Arbeitsmappe auf der festplatte;
        /// </summary>
        /// <param name="filePath">Der Pfad zur Arbeitsmappe auf der festplatte</param>
        public SheetNames(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Der Pfad zur Arbeitsmappe auf der festplatte;
        /// </summary>
        private string FilePath
        {
            get => filepath;
            set => filepath = value;
        }

        /// <summary>
        /// Enumeriert die Tabellennamen.
        /// </summary>
        public string[] Enumerate()
        {
            // Stays empty when the path is blank, the file does not exist, or the package holds no
            // workbook entry.
            var names = new string[0];
            if (!string.IsNullOrWhiteSpace(FilePath) && System.IO.File.Exists(FilePath))
                Execute.Call(() =>
                {
                    using (var archive = ZipFile.OpenRead(FilePath))
                    {
                        // The file is opened as a zip package, and only this entry is read to list
                        // the sheets.
                        var workbookEntry = archive.GetEntry(@"xl/workbook.xml");
                        if (workbookEntry != null)
                            using (var s = workbookEntry.Open())
                            using (var sr = new System.IO.StreamReader(s))
                            {
                                var workbook = XElement.Parse(sr.ReadToEnd());
                                // The child names take the root element's namespace, because
                                // sheets and sheet live in the workbook namespace and unqualified
                                // names would not match. The names keep the document order of the
                                // sheet elements.
                                names = workbook.Element(workbook.Name.Namespace + @"sheets").Elements(workbook.Name.Namespace + @"sheet")
                                    .Select(a => a.Attribute(@"name").Value).ToArray();
                            }
                    }
                }, Execute.CatchMode.CatchDoNothing);
            return names;
        }
    }
}
