// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        private readonly Workbook _workbook;
        private Range _selection;

        internal Worksheet(Workbook workbook, string name)
        {
            _workbook = workbook;
            Name = name;
            ListObjects = new ListObjects(this);
        }

        public Application Application => _workbook.Application;

        public object Parent => _workbook;

        /// <summary>
        /// Any name is accepted here, where Excel rejects duplicate, too long or invalid sheet
        /// names.
        /// </summary>
        public string Name { get; set; }

        public int Index => _workbook.Worksheets.IndexOf(this);

        public Range Cells => new Range(this, 1, 1, MaxRows, MaxColumns, RangeKind.Cells);

        public Range Rows => new Range(this, 1, 1, MaxRows, MaxColumns, RangeKind.Rows);

        public Range Columns => new Range(this, 1, 1, MaxRows, MaxColumns, RangeKind.Columns);

        // Indexed like the interop's Range[Cell1, Cell2]: sheet.Range["A1"], sheet.Range["A1", cell].
        public Range Range => Cells;

        public Range UsedRange
        {
            get
            {
                if (Values.Count == 0)
                {
                    return new Range(this, 1, 1, 1, 1, RangeKind.Cells);
                }
                return new Range(this, Values.Keys.Min(a => a.Item1), Values.Keys.Min(a => a.Item2), Values.Keys.Max(a => a.Item1), Values.Keys.Max(a => a.Item2), RangeKind.Cells);
            }
        }

        public ListObjects ListObjects { get; }

        public bool AutoFilterMode
        {
            get { return AutoFilter != null; }
            set
            {
                if (!value)
                {
                    AutoFilter = null;
                }
            }
        }

        public AutoFilter AutoFilter { get; internal set; }

        internal Dictionary<Tuple<int, int>, object> Values { get; } = new Dictionary<Tuple<int, int>, object>();

        internal List<Range> MergedAreas { get; } = new List<Range>();

        // The selected cells; the first cell of the sheet until a range is selected.
        public Range Selection
        {
            get { return _selection ?? new Range(this, 1, 1, 1, 1, RangeKind.Cells); }
            internal set { _selection = value; }
        }

        internal HashSet<int> HiddenRows { get; } = new HashSet<int>();

        internal HashSet<int> HiddenColumns { get; } = new HashSet<int>();

        internal List<Validation> Validations { get; } = new List<Validation>();

        public void Activate()
        {
            ((Workbook)Parent).ActiveWorksheet = this;
            ((Workbook)Parent).Activate();
        }

        /// <summary>
        /// Removes the sheet without asking or checking, where Excel refuses to delete the last
        /// visible sheet.
        /// </summary>
        public void Delete()
        {
            _workbook.Worksheets.Remove(this);
        }

        internal void CopyContentTo(Worksheet target)
        {
            target.Name = Name;
            foreach (var value in Values)
            {
                target.Values[value.Key] = value.Value;
            }
            foreach (Range area in MergedAreas)
            {
                target.MergedAreas.Add(new Range(target, area.Row, area.Column, area.LastRow, area.LastColumn, RangeKind.Cells));
            }
            foreach (ListObject list in ListObjects)
            {
                target.ListObjects.Add(Source: new Range(target, list.Range.Row, list.Range.Column, list.Range.LastRow, list.Range.LastColumn, RangeKind.Cells)).Name = list.Name;
            }
        }
    }
}
