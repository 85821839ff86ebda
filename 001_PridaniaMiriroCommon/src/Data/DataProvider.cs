using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Contribution.Models;

namespace Pridania.Miriro.Common.Data
{
    /// <summary>
    /// The data a table shows: its columns and its rows, each row holding the item of every column (null where the source has none).
    /// </summary>
    public abstract class DataProvider
    {
        private readonly DataHeader[] _columns;
        private readonly DataItem[][] _rows;
        private int? _rowCountLimit;

        protected DataProvider(DataResult2 dataResult, string origin)
        {
            Origin = origin;
            _columns = dataResult.Headers.OrderBy(header => header.Position).ToArray();
            _rows = dataResult.Items
                .GroupBy(item => item.Row)
                .OrderBy(row => row.Key)
                .Select(row => _columns.Select(column => row.FirstOrDefault(item => item.Column == column.ExcelColumn)).ToArray())
                .ToArray();
        }

        public string Name { get; set; }

        /// <summary>
        /// Where the data was read from (the Excel add-in's origin XML), empty if unknown.
        /// </summary>
        public string Origin { get; }

        /// <summary>
        /// Every row of the source, whatever the row limit.
        /// </summary>
        public IEnumerable<IEnumerable<DataItem>> DataSource2 => _rows;

        public DataHeader[] Columns2()
        {
            return _columns;
        }

        /// <summary>
        /// The rows, at most as many as the row limit.
        /// </summary>
        public DataItem[][] Rows()
        {
            return _rowCountLimit.HasValue ? _rows.Take(_rowCountLimit.Value).ToArray() : _rows;
        }

        public void SetRowCountLimit(int count)
        {
            _rowCountLimit = count;
        }

        public void ResetCountLimit()
        {
            _rowCountLimit = null;
        }

        /// <summary>
        /// Data of the given column captions and rows, as if read from a sheet with the captions in its first row.
        /// </summary>
        public static DataResult2 ToDataResult(string[] headers, object[][] rows)
        {
            var dataHeaders = headers.Select((caption, index) => new DataHeader(caption, index + 1));
            var items = rows.SelectMany((row, rowIndex) => row.Select((value, index) => new DataItem(value, value, rowIndex + 2, index + 1)));
            return new DataResult2(dataHeaders, items);
        }
    }
}
