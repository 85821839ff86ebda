/*
 * Keeps a table's ordered list of columns on top of a locked read-only list base. It turns column
 * creation, type change, reordering and disposal into list edits paired with work on each column's
 * adorner shape. Mutating methods take the inherited write lock around the inner item list and use
 * the base's Unsafe add, insert and remove calls while holding it. RemoveDispose and the
 * dispose-clear loops instead go through the base RemoveItem without taking the lock themselves.
 * Column changes are announced through eight events whose handlers sit in private delegate fields,
 * updated with compare-and-swap and invoked by the internal Raise methods. AllItems is hidden by a
 * version that first prunes trailing columns whose bounding shape is no longer valid, disposing
 * them without a Removed event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// Lets a property grid show the column list as an expandable node; the class is a
    /// ThreadSafeReadOnlyList of Column tied to one parent Table.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]

    /// <summary>
    /// List of all columns
    /// </summary>
    public class Columns : ThreadSafeReadOnlyList<Column>
    {
        /// <summary>
        /// Owning table, set by the constructor; new columns are created against it, and
        /// TypeChanged reports it as the table argument.
        /// </summary>
        private Table _parent;
        /// <summary>
        /// Backing delegates for the events below; the accessors replace them as whole values, and
        /// each Raise method reads its field once.
        /// </summary>
        private Action<Table, Column> _addedHandler; // CRUD - Create
        private Action<Table, Column> _removedHandler; // CRUD - Delete
        private Action<Table, Column> _groupingChangedHandler;
        private Action<Table, Column> _formatChangedHandler;
        private Action<Table, Column> _showSummaryChangedHandler;
        private Action<Table, Column> _showSeperatorChangedHandler;
        private Action<Table, Column, string> _customConfigurationPropertyChanged;
        private Action<Table, Column, Column> _typeChangedHandler;

        #region Constructor and Disposer

        /// <summary>
        /// A column list cannot exist without its table, so a null parent is rejected immediately.
        /// </summary>
        public Columns(Table parent)
        {
            if (parent == null)
            { throw new ArgumentNullException("Columns"); }

            _parent = parent;
        }

        /// <summary>
        /// Nothing happens and false is returned when the base removal fails. Otherwise the
        /// adorner's Remove is called when there is an adorner, Removed is raised unless
        /// raiseRemove is false, and only then is the column disposed, so handlers receive a column
        /// that is out of the list but not yet disposed.
        /// </summary>
        public bool RemoveDispose(Column column, bool raiseRemove = true)
        {
            var success = base.RemoveItem(column);
            if (success)
            {
                column.Adorner?.Remove();
                if (raiseRemove)
                {
                    RaiseRemoved(column);
                }
                column.SafeDispose();
            }
            return success;
        }

        #endregion

        #region Events

        /// <summary>
        /// Event-Handler which is called from RaiseAdded
        /// </summary>
        public event Action<Table, Column> Added
        {
            // Lock-free subscribe: snapshot the field, build the combined delegate, and publish it
            // with CompareExchange only if the field still holds the snapshot. If another thread
            // swapped in a handler meanwhile, CompareExchange returns that newer value and the
            // loop retries from it, so no concurrent subscription is lost.
            add
            {
                Action<Table, Column> handler = _addedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Combine(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _addedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
            // Same retry loop with Delegate.Remove; removing a handler that was never added leaves
            // the delegate unchanged, and removing the last one leaves the field null.
            remove
            {
                Action<Table, Column> handler = _addedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Remove(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _addedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
        }

        /// <summary>
        /// Event-Handler which is called from RaiseRemoved
        /// </summary>
        public event Action<Table, Column> Removed
        {
            // Same compare-and-swap subscription as Added, on the Removed field; raised by
            // RemoveDispose and therefore by DisposeClearWithNotification.
            add
            {
                Action<Table, Column> handler = _removedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Combine(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _removedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
            remove
            {
                Action<Table, Column> handler = _removedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Remove(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _removedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
        }
        /// <summary>
        /// Event-Handler which is called from RaiseGroupingChanged
        /// </summary>
        public event Action<Table, Column> GroupingChanged
        {
            // Subscribers get the column's own table, not Parent, as first argument, as with every
            // event except TypeChanged.
            add
            {
                Action<Table, Column> handler = _groupingChangedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Combine(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _groupingChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
            remove
            {
                Action<Table, Column> handler = _groupingChangedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Remove(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _groupingChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
        }
        /// <summary>
        /// Event-Handler which is called from RaiseFormatChanged
        /// </summary>
        public event Action<Table, Column> FormatChanged
        {
            // Same pattern as Added, on the format-changed field.
            add
            {
                Action<Table, Column> handler = _formatChangedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Combine(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _formatChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
            remove
            {
                Action<Table, Column> handler = _formatChangedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Remove(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _formatChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
        }

        /// <summary>
        /// Event-Handler which is called from RaiseShowSummaryChanged
        /// </summary>
        public event Action<Table, Column> ShowSummaryChanged
        {
            // Raised only through RaiseShowSummaryChanged; RefreshSummaryCells rebuilds the
            // summary directly without raising anything.
            add
            {
                Action<Table, Column> handler = _showSummaryChangedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Combine(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _showSummaryChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
            remove
            {
                Action<Table, Column> handler = _showSummaryChangedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Remove(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _showSummaryChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
        }
        /// <summary>
        /// Event-Handler which is called from RaiseShowSeperatorChanged
        /// </summary>
        public event Action<Table, Column> ShowSeperatorChanged
        {
            // SetColumnSeperator raises this at most once per call, no matter how many columns
            // changed.
            add
            {
                Action<Table, Column> handler = _showSeperatorChangedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Combine(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _showSeperatorChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
            remove
            {
                Action<Table, Column> handler = _showSeperatorChangedHandler;
                Action<Table, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column> newHandler =
                        (Action<Table, Column>)Delegate.Remove(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _showSeperatorChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
        }

        /// <summary>
        /// Event-Handler which is called from RaiseCustomConfigurationPropertyChanged
        /// </summary>
        public event Action<Table, Column, string> CustomConfigurationPropertyChanged
        {
            // Handlers also receive the name of the custom configuration property that changed.
            add
            {
                Action<Table, Column, string> handler = _customConfigurationPropertyChanged;
                Action<Table, Column, string> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column, string> newHandler =
                        (Action<Table, Column, string>)Delegate.Combine(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _customConfigurationPropertyChanged, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
            remove
            {
                Action<Table, Column, string> handler = _customConfigurationPropertyChanged;
                Action<Table, Column, string> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column, string> newHandler =
                        (Action<Table, Column, string>)Delegate.Remove(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _customConfigurationPropertyChanged, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
        }

        /// <summary>
        /// Event-Handler which is called from RaiseTypeChanged
        /// </summary>
        public event Action<Table, Column, Column> TypeChanged
        {
            // Handlers get the replaced column and then the replacing one, after ChangeColumn has
            // released the write lock.
            add
            {
                Action<Table, Column, Column> handler = _typeChangedHandler;
                Action<Table, Column, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column, Column> newHandler =
                        (Action<Table, Column, Column>)Delegate.Combine(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _typeChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
            remove
            {
                Action<Table, Column, Column> handler = _typeChangedHandler;
                Action<Table, Column, Column> comparedHandler;
                do
                {
                    comparedHandler = handler;
                    Action<Table, Column, Column> newHandler =
                        (Action<Table, Column, Column>)Delegate.Remove(comparedHandler, value);
                    handler = Interlocked.CompareExchange(ref _typeChangedHandler, newHandler, comparedHandler);
                }
                while (handler != comparedHandler);
            }
        }

        /// <summary>
        /// Uses Parent as the table argument, whereas the other Raise methods use column.Table; the
        /// null-conditional call reads the field once, so an unsubscribe between the check and the
        /// call cannot lead to calling null.
        /// </summary>
        internal void RaiseTypeChanged(Column oldColumn, Column newColumn)
        {
            _typeChangedHandler?.Invoke(this.Parent, oldColumn, newColumn);
        }
        internal void RaiseGroupingChanged(Column column)
        {
            _groupingChangedHandler?.Invoke(column.Table, column);
        }

        internal void RaiseFormatChanged(Column column)
        {
            _formatChangedHandler?.Invoke(column.Table, column);
        }

        /// <summary>
        /// Not an event: rebuilds the table's summary at once in PreviewRender paint mode, and the
        /// column only supplies which table.
        /// </summary>
        internal void RefreshSummaryCells(Column column)
        {
            SummaryLayout.RebuildSummary(column.Table, Service.TablePaintMode.PreviewRender, true);
        }

        internal void RaiseShowSeperatorChanged(Column column)
        {
            _showSeperatorChangedHandler?.Invoke(column.Table, column);
        }

        internal void RaiseShowSummaryChanged(Column column)
        {
            _showSummaryChangedHandler?.Invoke(column.Table, column);

        }

        internal void RaiseCustomConfigurationPropertyChanged(Column column, string customConfigurationProperty)
        {
            _customConfigurationPropertyChanged?.Invoke(column.Table, column, customConfigurationProperty);
        }

        /// <summary>
        /// Neither Add overload in this class calls this.
        /// </summary>
        internal void RaiseAdded(Column column)
        {
            _addedHandler?.Invoke(column.Table, column);
        }

        internal void RaiseRemoved(Column column)
        {
            _removedHandler?.Invoke(column.Table, column);
        }


        #endregion

        /// <summary>
        /// The Parent of the column
        /// </summary>
        public Table Parent
        {
            get { return _parent; }
            private set { _parent = value; }
        }
        /// <summary>
        /// Returns the height of the tallest column in the "table" which spans all over the next slides
        /// </summary>
        public float Height
        {
            get
            {
                _lock.TryEnterReadLock();
                try
                {
                    // Largest bounding-shape height over all columns, read under the read lock;
                    // heights 20, 35.5 and 12 give 35.5, and with no columns Enumerable.Max throws
                    // InvalidOperationException.
                    return _items.Max(col => col.Adorner.BoundingShape.Height);
                }
                finally
                {
                    _lock.ExitReadLock();
                }
            }
        }

        internal void MoveToEnd(Column column)
        {
            _lock.TryEnterWriteLock();
            try
            {
                // Remove-then-add leaves the column last; for [A,B,C], MoveToEnd(A) gives [B,C,A].
                _items.Remove(column);
                _items.Add(column);
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        internal void MoveBefore(Column target, Column column)
        {
            _lock.TryEnterWriteLock();
            try
            {
                // Places target directly in front of column; passing the same column twice changes
                // nothing.
                if (target != column)
                {
                    // The target is removed before column's index is looked up, so the index is
                    // counted without it: for [A,B,C,D], MoveBefore(A, C) gives [B,C,D], finds C
                    // at 1 and yields [B,A,C,D], while looking up first would give 2 and
                    // [B,C,A,D].
                    _items.Remove(target);
                    var dstIndex = _items.IndexOf(column);
                    // If column is not in the list, the target goes to the front.
                    if (dstIndex < 0)
                    {
                        dstIndex = 0;
                    }
                    _items.Insert(dstIndex, target);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Sets or Unsets the Columnseperator in all columns
        /// </summary>
        /// <param name="show"></param>
        /// <returns></returns>
        public bool SetColumnSeperator(bool show)
        {
            var changed = false;
            Column col = null;
            // Reads and writes ShowSeperator directly on every column from AllItems and remembers
            // the last column changed; with three columns of which two differ, both are updated,
            // one event is raised for the second, and true is returned.
            foreach (Column column in AllItems())
            {
                if (column.Configuration.PropertyDirectGet<bool>("ShowSeperator") != show)
                {
                    column.Configuration.PropertyDirectSet(show, "ShowSeperator");
                    col = column;
                    changed = true;
                }
            }
            // No event when every column already matched.
            if (col != null)
            {
                RaiseShowSeperatorChanged(col);
            }
            return changed;
        }

        /// <summary>
        /// Checks if any column table's bounding shape has the given shapeId
        /// </summary>
        /// <param name="shapeId"></param>
        /// <returns></returns>
        public bool ContainsShapeId(Int32 shapeId)
        {
            var id = shapeId;
            _lock.TryEnterReadLock();
            try
            {
                // Compares against each column adorner's Id under the read lock; an empty list
                // gives false.
                return _items.Any(e => e.Adorner.Id == id);
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        public void UpdateAdornerCoordinates()
        {
            // AllItems runs first, so trailing columns with invalid shapes are pruned before the
            // rest refresh their coordinates.
            foreach (var column in this.AllItems())
            {
                column.Adorner.UpdateCoordinates();
            }
        }

        /// <summary>
        /// Creates a column of the class named by the layout with an explicit width and appends it,
        /// without applying the table design and without raising Added.
        /// </summary>
        public Column Add(int dataSourceIndex, float left, float top, float width, int slideId, string caption, PridaniaPptTableLayoutColumn layout)
        {
            // Blank or whitespace captions are rejected before the lock is taken.
            if (string.IsNullOrWhiteSpace(caption))
            { throw new ArgumentNullException("caption"); }

            _lock.TryEnterWriteLock();
            try
            {
                Column column = null;
                var cat = Parent.Rows.AllItems();
                // throwOnError is true, so an unresolvable ModelColumnTypeName throws rather than
                // returning null.
                var type = Type.GetType(layout.ModelColumnTypeName, true);
                column = TableColumnFactory.CreateLayoutColumn(Parent, left, top, width, slideId, dataSourceIndex, caption, type, layout);
                    
                    
                // The write lock is already held, so the Unsafe add is used; the finally releases
                // the lock even when type lookup or creation throws.
                base.AddItemUnsafe(column);
                return column;
                
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Maps a column's runtime class to the design entry of the matching name, with
        /// TextboxColumn mapping to CaptionColumn; First throws InvalidOperationException when the
        /// design lacks that entry, and an unlisted class throws IndexOutOfRangeException.
        /// </summary>
        public PridaniaPptTableLayoutColumn DesignLayoutFromColumn(PridaniaPptTableLayout layout, Column column)
        {
            PridaniaPptTableLayoutColumn designLayout = null;

            // Tests run in order and the first match wins.
            if (column is ShapeColumn)
            {
                designLayout = layout.Columns.First(e => e.Name == "ShapeColumn");
            }
            else if (column is TextboxColumn)
            {
                designLayout = layout.Columns.First(e => e.Name == "CaptionColumn");
            }
            else if (column is CheckBoxColumn)
            {
                designLayout = layout.Columns.First(e => e.Name == "CheckBoxColumn");
            }
            else if (column is NumberColumn)
            {
                designLayout = layout.Columns.First(e => e.Name == "NumberColumn");
            }
            else if (column is ProgressbarColumn)
            {
                designLayout = layout.Columns.First(e => e.Name == "ProgressbarColumn");
            }
            else if (column is HarveyBallColumn)
            {
                designLayout = layout.Columns.First(e => e.Name == "HarveyBallColumn");
            }
            else if (column is TrendColumn)
            {
                designLayout = layout.Columns.First(e => e.Name == "TrendColumn");
            }
            else if (column is RagColumn)
            {
                designLayout = layout.Columns.First(e => e.Name == "RagColumn");
            }
            else if (column is DateColumn)
            {
                designLayout = layout.Columns.First(e => e.Name == "DateColumn");
            }
            else
            {
                throw new IndexOutOfRangeException();
            }

            return designLayout;
        }

        /// <summary>
        /// Adds a new column to the table
        /// </summary>
        /// <param name="dataSourceIndex">Index of data source</param>
        /// <param name="left">Left position of the column</param>
        /// <param name="top">Top position of the column</param>
        /// <param name="slideId">Slide if of the column</param>
        /// <param name="caption">The caption of the column in the first row</param>
        /// <param name="columnType">The type of column</param>
        /// <returns>The new column</returns>
        public Column Add(int dataSourceIndex, float left, float top, int slideId, string caption, Type columnType = null, PridaniaPptTableLayoutColumn layout = null)
        {
            if (string.IsNullOrWhiteSpace(caption))
            { throw new ArgumentNullException("caption"); }

            _lock.TryEnterWriteLock();
            try
            {
                Column column = null;
                // With an explicit columnType the factory builds that class with zero width;
                // without one, CreateColumnForData is used, which takes no width or class.
                if (columnType != null)
                {
                    column = TableColumnFactory.CreateLayoutColumn(Parent, left, top, 0, slideId, dataSourceIndex, caption, columnType, layout);
                }
                else
                {
                    
                    column = TableColumnFactory.CreateColumnForData(Parent, left, top, slideId, dataSourceIndex, caption, layout);
                }

                // With a design, its entry for the column's class is cloned as the layout when the
                // column has none, then copied in with FromSource either way, and the
                // configuration is read from the design only when it asks for that.
                if (Parent.Design != null)
                {
                    var designLayout = DesignLayoutFromColumn(Parent.Design, column);
                    if (column.Layout == null)
                    {
                        column.Layout = designLayout.CloneMe();
                    }
                    column.Layout.FromSource(designLayout);
                    if (column.Configuration.FromDesignDeserializationRequired)
                    {
                        column.Configuration.FromDesignDeserialize(designLayout.ColumnConfiguration);
                    }

                }
                // Appended last under the held write lock; Added is not raised.
                base.AddItemUnsafe(column);
                return column;
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Replaces the old column with a new column of another type
        /// all occouring cells with theit content will be migrated if they are compatible to the new column type
        /// </summary>
        /// <param name="column">The columns which should be replaced</param>
        /// <param name="columnType">The new type of the column</param>
        /// <returns></returns>
        public Column ChangeColumn(Column column, Type columnType)
        {
            // Replaces a column with one of another class at the same position: the new column is
            // built on the old bounding shape, takes over content through MigrateColumn, gets the
            // design applied as in Add, and the old cells, row cells and summary cell adorner are
            // removed before the new column is inserted.
            var oldColumn = column;

            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(this.GetType(), "ChangeColumn"))
            {
                Column newColumn = null;
                // Creation through insertion runs under one write lock, so other holders of that
                // lock cannot see the list between removal and insertion.
                _lock.TryEnterWriteLock();
                try
                {
                    // Captured before removal so the new column goes back at the same position.
                    var index = oldColumn.Index;
                    newColumn = TableColumnFactory.CreateColumnFromShape(oldColumn.Table, oldColumn.Table.SlideId, oldColumn.DataSourceIndex, oldColumn.Caption, columnType, oldColumn.Adorner.BoundingShape);
                        
                    newColumn.MigrateColumn(oldColumn);

                    if (oldColumn.Table.Design != null)
                    {
                        var designLayout = DesignLayoutFromColumn(oldColumn.Table.Design, newColumn);
                        if (newColumn.Layout == null)
                        {
                            newColumn.Layout = designLayout.CloneMe();
                        }
                        newColumn.Layout.FromSource(designLayout);
                        if (newColumn.Configuration.FromDesignDeserializationRequired)
                        {
                            newColumn.Configuration.FromDesignDeserialize(designLayout.ColumnConfiguration);
                        }
                    }

                    foreach (Cell c in oldColumn.Cells().AllItems())
                    {
                        // Only cells that own their bounding shape remove and dispose it; the
                        // others are left alone here.
                        if (c.Adorner.IsBoundingShapeOwner)
                        {
                            c.Adorner.Remove();
                            c.SafeDispose();
                        }
                    }
                    // The rows then drop their cells at the old column's index.
                    oldColumn.Table.Rows.RemoveCells(index);
                    base.RemoveItemUnsafe(oldColumn);
                    // need to remove summary cell
                    var sc = oldColumn.Table.Summary.Cells.FirstOrDefault(e => e.Column == oldColumn);
                    if (sc != null)
                    {
                        sc.Adorner.Remove();
                    }

                    // end remove
                    base.InsertItemUnsafe(newColumn, index);
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
                // Raised after the finally has released the write lock.
                RaiseTypeChanged(oldColumn, newColumn);
                return newColumn;
            }
        }

        /// <summary>
        /// Disposes the table and all underlayining objects.
        /// The list is empty after disposing.
        /// </summary>
        public void DisposeClearWithNotification()
        {
            // Iterates a snapshot array because RemoveDispose changes the list; each column gets
            // adorner removal, a Removed event and disposal, while columns pruned by AllItems on
            // the way are disposed without Removed.
            foreach (var column in AllItems().ToArray())
            {
                RemoveDispose(column);
            }
        }


        /// <summary>
        /// Same teardown as DisposeClearWithNotification, but Removed is never raised.
        /// </summary>
        public void DisposeClearWithoutNotification()
        {
            foreach (var column in AllItems().ToArray())
            {
                if (RemoveItem(column))
                {
                    column.Adorner?.Remove();
                    column.SafeDispose();
                }
            }
        }

        public void DisposeClear()
        {
            // Under the write lock the list is emptied first and then each non-null column is
            // disposed; unlike the two methods above, adorners are not removed and no events are
            // raised.
            _lock.EnterWriteLock();
            try
            {
                IDisposable[] disposableItems = _items.ToArray();
                base.ClearItemsUnsafe();
                foreach (IDisposable item in disposableItems)
                {
                    if (item != null)
                    {
                        item.Dispose();
                    }
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Deletes all tags from the bounding shapes of the columns and keeps the shapes
        /// </summary>
        public void DisposeKeepShapes()
        {
            // Uses base.Items directly, bypassing AllItems pruning; only the tags on each bounding
            // shape are deleted, and the columns stay in the list.
            foreach (var column in base.Items)
            {
                if (column.Adorner.BoundingShape != null)
                {
                    column.Adorner.BoundingShape.Tags.DeleteAllTags();
                }
            }
        }

        public override string ToString()
        {
            // Reads the count without taking the lock.
            return string.Format("Count: {0}", _items.Count);
        }

        /// <summary>
        /// Walks the base list from the end and disposes each column whose bounding shape is no
        /// longer valid, stopping at the first valid one, then fetches the list again so the result
        /// excludes the pruned columns; for [A valid, B invalid, C valid] nothing is pruned.
        /// </summary>
        public new List<Column> AllItems()
        {
            List<Column> items = base.AllItems();
            items.Reverse();
            foreach (var item in items)
            { 
                if (item.Adorner.BoundingShape.IsValid())
                {
                    break;
                }
                else
                {
                    // raiseRemove is false, so pruning never fires Removed.
                    Parent.Columns.RemoveDispose(item, false);
                }
            }
            return base.AllItems();
        }
    }

}
