// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks : IEnumerable
    {
        // Workbooks saved in this process, by full path, so that Open finds what SaveAs stored.
        private static readonly Dictionary<string, Workbook> Saved = new Dictionary<string, Workbook>(StringComparer.OrdinalIgnoreCase);

        private readonly Application _application;
        private readonly List<Workbook> _items = new List<Workbook>();
        private int _untitled;

        internal Workbooks(Application application)
        {
            _application = application;
        }

        public Application Application => _application;

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Workbook this[object Index] => Item(Index);

        /// <summary>
        /// A bad name or number throws a .NET argument exception here, where Excel raises a COM
        /// error.
        /// </summary>
        public Workbook Item(object Index)
        {
            if (Index is string name)
            {
                return _items.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("Workbook " + name + " not found.");
            }
            return _items[Convert.ToInt32(Index) - 1];
        }

        /// <summary>
        /// Template is ignored, where Excel would base the new workbook on it.
        /// </summary>
        public Workbook Add(object Template = null)
        {
            _untitled++;
            var workbook = new Workbook(_application, "Book" + _untitled);
            workbook.Worksheets.Add();
            _items.Add(workbook);
            workbook.Activate();
            return workbook;
        }

        /// <summary>
        /// A file not saved in this process opens as one blank sheet instead of its content as in
        /// Excel; the other options are ignored.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null, object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            string fullName = Path.GetFullPath(Filename);
            Workbook saved;
            lock (Saved)
            {
                Saved.TryGetValue(fullName, out saved);
            }
            if (saved == null && !File.Exists(fullName))
            {
                throw new FileNotFoundException("Excel could not find the file.", Filename);
            }
            var workbook = new Workbook(_application, Path.GetFileName(fullName)) { FullName = fullName, Path = Path.GetDirectoryName(fullName), Saved = true };
            if (saved != null)
            {
                saved.CopyContentTo(workbook);
            }
            else
            {
                workbook.Worksheets.Add();
            }
            _items.Add(workbook);
            workbook.Activate();
            return workbook;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal static void Store(string fullName, Workbook workbook)
        {
            var copy = new Workbook(workbook.Application, System.IO.Path.GetFileName(fullName));
            workbook.CopyContentTo(copy);
            lock (Saved)
            {
                Saved[fullName] = copy;
            }
        }

        internal void Remove(Workbook workbook)
        {
            _items.Remove(workbook);
            if (_application.ActiveWorkbook == workbook)
            {
                _application.Activate(_items.LastOrDefault());
            }
        }
    }
}
