using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Contribution.Models;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The data a table shows: its columns (headers) and its rows of items, one item a column.
    /// </summary>
    public abstract class DataProvider
    {
        private readonly DataHeader[] headers;
        private readonly DataItem[][] rows;
        private int? rowCountLimit;

        protected DataProvider(string name, string origin, IEnumerable<DataHeader> headers, IEnumerable<DataItem> items)
        {
            Name = name;
            Origin = origin;
            this.headers = headers.ToArray();
            var itemArray = items.ToArray();
            foreach (var header in this.headers)
            {
                header.Items = itemArray.Where(i => i.Column == header.ExcelColumn).ToArray();
            }
            rows = itemArray.Select(i => i.Row).Distinct().OrderBy(r => r)
                .Select(r => this.headers.Select(h => h.Items.FirstOrDefault(i => i.Row == r) ?? new DataItem(null, null, r, h.ExcelColumn)).ToArray())
                .ToArray();
        }

        public string Name { get; private set; }

        /// <summary>
        /// Where the data comes from, as the Excel add-in describes it.
        /// </summary>
        public string Origin { get; private set; }

        /// <summary>
        /// All data rows, whatever the row count limit.
        /// </summary>
        public IEnumerable<IEnumerable<DataItem>> DataSource2 => rows;

        public DataHeader[] Columns2() => headers;

        /// <summary>
        /// The data rows, at most as many as the row count limit.
        /// </summary>
        public DataItem[][] Rows() => rowCountLimit.HasValue ? rows.Take(rowCountLimit.Value).ToArray() : rows;

        public void SetRowCountLimit(int count)
        {
            rowCountLimit = count;
        }

        public void ResetCountLimit()
        {
            rowCountLimit = null;
        }
    }
}
