using System;
using System.ComponentModel;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// A row of a table: the cells that show one data row.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Row : IDisposable
    {
        public Row(Table parent, int dataSourceIndex)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            DataSourceIndex = dataSourceIndex;
            Cells = new Cells(this);
        }

        public Table Parent { get; private set; }

        /// <summary>
        /// Index of the data row the row shows.
        /// </summary>
        public int DataSourceIndex { get; private set; }

        public Cells Cells { get; private set; }

        public int Index => Parent.Rows.IndexOf(this);

        /// <summary>
        /// Deletes the shapes of the row's cells.
        /// </summary>
        public void Remove()
        {
            foreach (var cell in Cells.AllItems())
            {
                cell.Adorner?.Remove();
            }
        }

        public void Dispose()
        {
            Cells.DisposeClearUnsafe();
        }

        public override string ToString()
        {
            return $"Row {DataSourceIndex}";
        }
    }
}
