using System;
using System.Linq;
using Pridania.Miriro.Common.Contribution;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The rows of a table, top down.
    /// </summary>
    public class Rows : ThreadSafeReadOnlyList<Row>, IDisposable
    {
        public Rows(Table parent)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        public Table Parent { get; private set; }

        /// <summary>
        /// Adds a row for the given data row and creates the adorners (shapes) of its cells.
        /// </summary>
        public Row AddNew(int dataSourceIndex)
        {
            var row = new Row(Parent, dataSourceIndex);
            AddItem(row);
            foreach (var cell in row.Cells.AllItems())
            {
                cell.CreateAdorner();
            }
            return row;
        }

        public Row PreviousRow(Row row)
        {
            var index = IndexOf(row);
            return index > 0 ? this[index - 1] : null;
        }

        /// <summary>
        /// Removes the row and deletes its shapes.
        /// </summary>
        public void DisposeRemove(Row row)
        {
            if (RemoveItem(row))
            {
                row.Remove();
                row.Dispose();
            }
        }

        /// <summary>
        /// Removes all rows and deletes their shapes.
        /// </summary>
        public void DisposeClear()
        {
            foreach (var row in AllItems().AsEnumerable().Reverse())
            {
                DisposeRemove(row);
            }
        }

        /// <summary>
        /// Removes the cell of the given column index from every row.
        /// </summary>
        public void RemoveCells(int columnIndex)
        {
            foreach (var row in AllItems())
            {
                row.Cells.Remove(columnIndex);
            }
        }

        public void Dispose()
        {
            foreach (var row in AllItems())
            {
                RemoveItem(row);
                row.Dispose();
            }
        }
    }
}
