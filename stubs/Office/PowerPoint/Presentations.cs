// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentations : IEnumerable
    {
        // Presentations saved in this process, by full path, so that Open finds what SaveAs stored.
        private static readonly Dictionary<string, Presentation> Saved = new Dictionary<string, Presentation>(StringComparer.OrdinalIgnoreCase);

        private readonly List<Presentation> _items = new List<Presentation>();
        private int _untitled;

        internal Presentations(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Presentation this[object Index] => Item(Index);

        public Presentation Item(object Index)
        {
            if (Index is string name)
            {
                return _items.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(a.FullName, name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("Item " + name + " not found in the Presentations collection.");
            }
            return _items[Convert.ToInt32(Index) - 1];
        }

        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            _untitled++;
            var presentation = new Presentation(Application, "Presentation" + _untitled);
            Register(presentation, WithWindow);
            Application.OnNewPresentation(presentation, false);
            return presentation;
        }

        /// <summary>
        /// Untitled is ignored in this stub; in PowerPoint, msoTrue opens the file as an untitled
        /// copy.
        /// </summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            string fullName = Path.GetFullPath(FileName);
            Presentation saved;
            lock (Saved)
            {
                Saved.TryGetValue(fullName, out saved);
            }
            if (saved == null && !File.Exists(fullName))
            {
                throw new FileNotFoundException("PowerPoint could not open the file.", FileName);
            }
            var presentation = new Presentation(Application, Path.GetFileName(fullName)) { FullName = fullName, Path = Path.GetDirectoryName(fullName) };
            presentation.ReadOnly = ReadOnly;
            // This stub only copies content that SaveAs stored in this process, so a file that
            // already exists on disk opens empty; PowerPoint reads the slides from the file.
            saved?.CopyContentTo(presentation);
            Register(presentation, WithWindow);
            Application.OnNewPresentation(presentation, true);
            return presentation;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal static void Store(string fullName, Presentation presentation)
        {
            var copy = new Presentation(presentation.Application, System.IO.Path.GetFileName(fullName));
            presentation.CopyContentTo(copy);
            lock (Saved)
            {
                Saved[fullName] = copy;
            }
        }

        internal void Remove(Presentation presentation)
        {
            _items.Remove(presentation);
        }

        private void Register(Presentation presentation, MsoTriState withWindow)
        {
            _items.Add(presentation);
            if (withWindow == MsoTriState.msoTrue)
            {
                presentation.NewWindow().Activate();
            }
        }
    }
}
