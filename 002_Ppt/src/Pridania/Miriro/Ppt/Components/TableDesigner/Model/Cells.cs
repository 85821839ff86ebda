using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// A list of <see cref="Cell"/> instances, i.e. a <see cref="Model.Row"/> or <see cref="Model.Column"/>.
    /// <seealso cref="ThreadSafeReadOnlyList{T}" />
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Cells : ThreadSafeReadOnlyList<Cell>
	{
	#region Properties

        /// <summary>
        /// Every constructor sets the table. Row is set only by the row constructor and Column only
        /// by the column constructor, so lists built from a table have both null.
        /// </summary>
        private Table table;
        /// <summary>
        /// Returns the <see cref="Model.Table"/> instance, i.e. the parent object instance.
        /// </summary>
        public Table Table
        {
            get
            {
                return table;
            }
        }
        private void PrivateTable(Table value)
        {
            table = value;
        }

        private Row row;
        /// <summary>
        /// Returns the <see cref="Model.Row"/> instance, which is the "owner" (i.e. parent instance) of this
        /// cell list; or null in case of no row parent existing, e.g. in case of a column parent instance.
        /// </summary>
        public Row Row
        {
            get
            {
                return row;
            }
            private set
            {
                row = value;
            }
        }

        private Column column;
        /// <summary>
        /// Returns the <see cref="Model.Column"/> instance, which is the "owner" (i.e. parent instance) of this
        /// cell list; or null in case of no column parent existing, e.g. in case of a row parent instance.
        /// </summary>
        public Column Column
        {
            get
            {
                return column;
            }
            private set
            {
                column = value;
            }
        }

        #endregion Properties


        /// <summary>
        /// Checks if the underlying cell list contains a cell whose valid separator shape has the given shape id.
        /// </summary>
        /// <param name="shapeId">The id of the separator shape to search for.</param>
        public bool ContainsSeperatorShapeId(int shapeId)
        {
            // The read lock is held for the whole scan so the item list is not changed during
            // enumeration.
            _lock.TryEnterReadLock();
            try
            {
                // The null-conditional chain skips cells lacking an adorner, separator or shape,
                // and == true turns those nulls into false. IsValid is checked before Id is
                // compared.
                return _items.Any(_ => _.Adorner?.Seperator?.Shape?.IsValid() == true && _.Adorner?.Seperator?.Shape?.Id == shapeId);
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Checks if the underlying cell list contains a cell with the given shape id, i.e. if a bounding shape with
        /// the given id exists. Can be used for selection, e.g. in case of moving a specific bounding shape.
        /// </summary>
        /// <param name="shapeId">The id of the bounding shape to search for.</param>
        public bool ContainsShapeId(int shapeId)
        {
            var sid = shapeId;
            _lock.TryEnterReadLock();
            try
            {
                // Bounding shape ids are searched first. Content group ids are searched only when
                // no bounding shape matches.
                var result = _items.Any(_ => _.Adorner.BoundingShapeId == sid);
                if (!result)
                {
                    // HasContent is checked first, so ContentShapeGroup is read only for cells
                    // that have content.
                    result = _items.Any(_ => _.Adorner.HasContent && _.Adorner.ContentShapeGroup.Id == sid);
                }
                return result;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        #region Constructors

        /// <summary>
        /// Constructs a new instance of type <see cref="Cells"/> based on the given <see cref="Model.Column"/>
        /// and sets the <see cref="Column"/> property.
        /// </summary>
        /// <param name="column">Parent <see cref="Model.Column"/> instance.</param>
        /// <exception cref="ArgumentNullException">Thrown, if parameter 'column' is null.</exception>
        public Cells(Column column)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }
            Column = column;
            PrivateTable(Column.Table);

            // For each row, this takes the first cell with this column's index. First throws
            // InvalidOperationException if a row has no such cell, so every row must already hold
            // a cell for every column. The existing Cell objects are added, not copies, in row
            // order.
            var siblingCells = Table.Rows.AllItems().Select(_ => _.Cells.First(__ => __.Column.Index == column.Index));
            foreach (var cell in siblingCells)
            {
                AddItem(cell);
            }
        }


        /// <summary>
        /// Constructs a new instance of type <see cref="Cells"/> based on the given <see cref="Model.Row"/>
        /// and sets the <see cref="Row"/> property.
        /// </summary>
        /// <param name="row">Parent <see cref="Model.Row"/> instance.</param>
        /// <exception cref="ArgumentNullException">Thrown, if parameter 'row' is null.</exception>
        public Cells(Row row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }
            // Row must be set before the loop below, because the new cells are created with the
            // Row property.
            Row = row;
            PrivateTable(Row.Parent);

            // One new cell per column, in column order.
            foreach (var column in Table.Columns.AllItems())
            {
                CreateCellAddToRowForColumn(Row, column);
            }
        }

        /// <summary>
        /// Constructs a new instance of type <see cref="Cells"/> based on the given <see cref="Model.Table"/>.
        /// </summary>
        /// <param name="table">Parent <see cref="Model.Table"/> instance.</param>
        /// <exception cref="ArgumentNullException">Thrown, if parameter 'table' is null.</exception>
        public Cells(Table table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }
            PrivateTable(table);

            // Row-major order: all cells of the first row, then all cells of the next, and so on.
            foreach (var r in table.Rows.AllItems())
            {
                foreach (var c in r.Cells.AllItems())
                {
                    AddItem(c);
                }
            }
        }
        
        /// <summary>
        /// Constructs a new instance of type <see cref="Cells"/> based on the given <see cref="Model.Table"/>
        /// instance and a list of <see cref="Cell"/> instances as source.
        /// </summary>
        /// <param name="table">Parent <see cref="Model.Table"/> instance.</param>
        /// <param name="cells">List of <see cref="Cell"/> instances as source.</param>
        /// <exception cref="ArgumentNullException">Thrwon, if parameter 'table' is null.</exception>
        public Cells(Table table, List<Cell> cells)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }
            // parent owner
            PrivateTable(table);
            // add cells
            foreach (var cell in cells)
            {
                AddItem(cell);
            }
        }

        #endregion Constructors


        /// <summary>
        /// Adds a new <see cref="Cell"/> instance to the current list of cell instances.
        /// </summary>
        /// <param name="column">Column instance to which the new cell instance belongs to.</param>
        public Cell Add(Column column)
        {
            _lock.TryEnterWriteLock();
            try
            {
                // The cell takes this list's Row. For lists built from a column or a table that
                // value is null.
                var cell = new Cell(Row, column);
                AddItemUnsafe(cell);
                return cell;
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Creates a new <see cref="Cell"/> instance for the current row instance and
        /// adds it to the underlying list of cell instances.
        /// </summary>
        /// <param name="row">Row instance to which the new cell instance should be added to.</param>
        /// <param name="column">Column instance to which the new cell instance belongs to.</param>
        private void CreateCellAddToRowForColumn(Row row, Column column)
        {
            var cell = new Cell(Row, column);
            AddItem(cell);
        }

        /// <summary>
        /// Removes a <see cref="Cell"/> instance from the underlying list of cell instances at the specified
        /// index position.
        /// </summary>
        /// <param name="index">Index position, where the existing cell instance should be removed.</param>
        public void Remove(int index)
        {
            _lock.TryEnterWriteLock();
            try
            {
                // index must be within the list, or RemoveAt throws ArgumentOutOfRangeException.
                // The removed cell is not disposed.
                _items.RemoveAt(index);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Updates the coordinates of all items in the cell list.
        /// </summary>
        public void UpdateAdornerCoordinates()
        {
            // This method takes no lock itself while each adorner updates its coordinates.
            foreach (var cell in AllItems())
            {
                cell.Adorner.UpdateCoordinates();
            }
        }

        /// <summary>
        /// Checks if there is another 'not bounding shape owner' cell instance
        /// below the given bottom value.
        /// </summary>
        public bool IsNoneOwnerAboveBottom(float bottom)
        {
            _lock.TryEnterReadLock();
            try
            {
                bool result = false;
                foreach (var item in _items)
                {
                    // Only cells that do not own their bounding shape count. Slide coordinates
                    // grow downward, so a greater Bottom lies lower on the slide. The comparison
                    // is strict: with bottom 200, a cell bottom of 200 gives false and 200.5 gives
                    // true.
                    if (item.Adorner.IsBoundingShapeOwner == false && item.Adorner.BoundingShape.Coordinates.Bottom() > bottom)
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Checks if there is a cell instance whose bottom exceeds the given bottom value.
        /// </summary>
        public bool IsAboveBottom(float bottom)
        {
            _lock.TryEnterReadLock();
            try
            {
                bool result = false;
                foreach (var item in this._items)
                {
                    // Same rule as IsNoneOwnerAboveBottom, but without the owner filter.
                    if (item.Adorner.BoundingShape.Coordinates.Bottom() > bottom)
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the cell instance with the maximum bottom value in the current list of cells.
        /// </summary>
        public Cell MaxBoundingShapeBottomCell()
        {
            _lock.TryEnterReadLock();
            try
            {
                Cell result = null;
                // Returns null for an empty list. Because the comparison is strict, ties keep the
                // earliest cell in list order.
                foreach (var cell in _items.ToArray())
                {
                    if (result == null)
                    {
                        result = cell;
                    }
                    else if (cell.Adorner.BoundingShape.Coordinates.Bottom() > result.Adorner.BoundingShape.Coordinates.Bottom())
                    {
                        result = cell;
                    }
                }
                return result;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the cell instance with the maximum bottom value in the current list of cells
        /// by the given predicate.
        /// </summary>
        public Cell MaxBoundingShapeBottomCell(Func<Cell, bool> predicate)
        {
            _lock.TryEnterReadLock();
            try
            {
                Cell result = null;
                foreach (var cell in _items.ToArray())
                {
                    // Returns null when no cell matches. The predicate runs while the read lock is
                    // held, so it must not modify this list.
                    if (predicate(cell) == true)
                    {
                        if (result == null)
                        {
                            result = cell;
                        }
                        else if (cell.Adorner.BoundingShape.Coordinates.Bottom() > result.Adorner.BoundingShape.Coordinates.Bottom())
                        {
                            result = cell;
                        }
                    }
                }
                return result;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the cell instance with the maximum height in the current list of cells.
        /// </summary>
        public Cell MaxBoundingShapeHeightCell()
        {
            _lock.TryEnterReadLock();
            try
            {
                Cell result = null;
                foreach (var cell in _items.ToArray())
                {
                    if (result == null)
                    {
                        result = cell;
                    }
                    else if (cell.Adorner.BoundingShape.Height > result.Adorner.BoundingShape.Height)
                    {
                        result = cell;
                    }
                }
                return result;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Disposes all cell instances in the current list and clears the list.
        /// </summary>
        public void DisposeClearUnsafe()
        {
            _lock.TryEnterWriteLock();
            try
            {
                // The column and table constructors add existing Cell objects, so a cell disposed
                // here may also be held by another Cells list.
                foreach (var cell in _items)
                {
                    cell.Dispose();
                }
                _items.Clear();
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns the type of cells with its current item count.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Cells with {0} items", _items.Count);
        }
	}
}
