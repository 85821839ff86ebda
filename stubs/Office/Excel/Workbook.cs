// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook : _Workbook
    {
        internal Workbook(Application application, string name)
        {
            Application = application;
            Name = name;
            FullName = name;
            Path = string.Empty;
            Worksheets = new Sheets(this);
            Names = new Names(this);
        }

        public Application Application { get; }

        public object Parent => Application;

        public string Name { get; private set; }

        public string FullName { get; internal set; }

        public string Path { get; internal set; }

        public bool Saved { get; set; }

        public Sheets Worksheets { get; }

        public Sheets Sheets => Worksheets;

        public Names Names { get; }

        public object ActiveSheet => ActiveWorksheet ?? (Worksheets.Count > 0 ? Worksheets[1] : null);

        public PublishObjects PublishObjects => new PublishObjects(this);

        internal Worksheet ActiveWorksheet { get; set; }

        public void Activate()
        {
            Application.Activate(this);
        }

        /// <summary>
        /// Writes an empty file, replacing any existing one, where Excel writes the workbook; the
        /// content stays in memory.
        /// </summary>
        public void SaveCopyAs(object Filename)
        {
            string fullName = System.IO.Path.GetFullPath((string)Filename);
            Workbooks.Store(fullName, this);
            File.WriteAllBytes(fullName, new byte[0]);
        }

        public void Save()
        {
            SaveAs(FullName);
        }

        /// <summary>
        /// FileFormat, the passwords and the other options are ignored here, unlike Excel.
        /// </summary>
        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null, object CreateBackup = null)
        {
            string fullName = System.IO.Path.GetFullPath((string)Filename ?? FullName);
            Workbooks.Store(fullName, this);
            // The file on disk only marks that the workbook exists; its content lives in memory.
            if (!File.Exists(fullName))
            {
                File.WriteAllBytes(fullName, new byte[0]);
            }
            FullName = fullName;
            Name = System.IO.Path.GetFileName(fullName);
            Path = System.IO.Path.GetDirectoryName(fullName);
            Saved = true;
        }

        /// <summary>
        /// With SaveChanges omitted this closes without saving, where Excel asks the user about
        /// unsaved changes.
        /// </summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (SaveChanges is bool save && save)
            {
                SaveAs(Filename ?? FullName);
            }
            Application.Workbooks.Remove(this);
        }

        internal void CopyContentTo(Workbook target)
        {
            foreach (Worksheet sheet in Worksheets)
            {
                Worksheet copy = (Worksheet)target.Worksheets.Add(After: target.Worksheets.Count > 0 ? target.Worksheets[target.Worksheets.Count] : null);
                sheet.CopyContentTo(copy);
            }
            foreach (Name name in Names)
            {
                target.Names.Add(name.NameLocal, name.RefersTo);
            }
        }
    }
}
